/*
 * Exposes a SOAP web method that passes any non-empty code to EngineManager.SetActive; null or
 * empty codes are ignored without error.
 */
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;

using Any;
using Any.Helper;

[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
public class WebActive : System.Web.Services.WebService
{

    public WebActive()
    {
    }

    [WebMethod]
    public void SetActive(string code)
    {
        if (!string.IsNullOrEmpty(code))
        {
            EngineManager.SetActive(code);
        }
    }

}
