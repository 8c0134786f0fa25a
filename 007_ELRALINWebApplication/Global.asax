<%@ Application Inherits="ELRALIN.Web.Application.MvcApplication" Language="C#" %>
