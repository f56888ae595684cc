/*
 * Defines a one-method contract: implementers provide a parameterless Update that returns a
 * boolean.
 */
using System.Web;

namespace Com_WebStage
{
    public interface IWebStage
    {
        bool Update();
    }
}
