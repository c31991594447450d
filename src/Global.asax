<%@ Application Codebehind="Global.asax.cs" Inherits="boot_2_new.MvcApplication" Language="C#" %>
