<%@ Application Inherits="ASP.global_asax" ClassName="SiteApplication" Language="C#" %>
