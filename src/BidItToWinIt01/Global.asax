<%@ Application Codebehind="Global.asax.cs" Inherits="BidItToWinIt01.MvcApplication" Language="C#" %>
