
/*
 * Provides an IWebStage implementation whose Update always reports success.
 */
namespace Com_WebStage
{
    public class WebStageBase : IWebStage
    {
        public bool Update()
        {
            return true;
        }
    }
}
