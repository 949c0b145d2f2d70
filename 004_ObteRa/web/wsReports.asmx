<%@ WebService Language="C#" Class="wsReports" %>
