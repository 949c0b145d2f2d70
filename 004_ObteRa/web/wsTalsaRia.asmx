<%@ WebService Language="C#" Class="wsTalsaRia" %>
