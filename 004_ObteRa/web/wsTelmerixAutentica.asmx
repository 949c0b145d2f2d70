<%@ WebService Language="C#" Class="wsTelmerixAutentica" %>
