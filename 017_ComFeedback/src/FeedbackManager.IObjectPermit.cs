/*
 * Defines the four permission checks the feedback pages ask for, and FeedbackPermit answers true
 * to each; FeedbackManager wraps it in an AOP proxy with a PermissionProcessor, and callers go
 * through that proxy.
 */
using Any.Core;
using Any.Core.AOPProcessor;
using Any.Helper;
using Any.Com;
using Any.Model;
using Any.IO;
using Any.Engine;

namespace Com_Feedback
{
    public interface IFeedbackPermit
    {
        bool Browse();
        bool View();
        bool Modify();
        bool Delete();
    }
    public class FeedbackPermit : IFeedbackPermit
    {
        public FeedbackPermit()
        {
        }
        public bool Browse()
        {
            return true;
        }
        public bool View()
        {
            return true;
        }
        public bool Modify()
        {
            return true;
        }
        public bool Delete()
        {
            return true;
        }       
    }
}
