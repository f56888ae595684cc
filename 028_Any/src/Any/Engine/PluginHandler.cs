using System;
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using Any.Helper;

namespace Any.Engine
{
    /// <summary>
    /// The dispatcher the admin pages call plugins through: "key" names the plugin, "method" the
    /// method, and each "arg" (in order, from the form or the query) one argument. A text result
    /// is written as it is, any other as JSON; an unknown plugin or method answers 404, a
    /// failing call 500 with its message.
    /// </summary>
    public class PluginHandler : IHttpHandler, IRequiresSessionState
    {
        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            HttpRequest request = context.Request;
            HttpResponse response = context.Response;
            response.ContentType = "text/plain";
            response.ContentEncoding = System.Text.Encoding.UTF8;
            try
            {
                FirstStart.Run();
                // Read unvalidated: arguments may carry markup (a settings page's footer and
                // online-service code); each plugin checks its own arguments.
                UnvalidatedRequestValues values = request.Unvalidated;
                string key = values.Form["key"] ?? values.QueryString["key"];
                string method = values.Form["method"] ?? values.QueryString["method"];
                string[] args = values.Form.GetValues("arg") ?? values.QueryString.GetValues("arg") ?? new string[0];

                object result = new PluginManager(key).ExcuteMethod(method, args);
                if (null == result || result is string)
                {
                    response.Write((string)result);
                }
                else
                {
                    response.ContentType = "application/json";
                    response.Write(ConvertHelper.GetJsonFromObject<object>(result));
                }
            }
            catch (Exception ex)
            {
                response.StatusCode = ex is KeyNotFoundException || ex is MissingMethodException ? 404 : 500;
                response.Write(ex.Message);
            }
        }
    }
}
