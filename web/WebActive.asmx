<%@ WebService Language="C#" Class="WebActive" %>
