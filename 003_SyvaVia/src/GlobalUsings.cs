// Namespaces the project's files use without a using directive (project-wide imports).
global using SyvaVia;
global using SyvaVia.common;
global using SyvaVia.Telmerix.Global;
global using SaasAPI;
global using ControlesTelmerix;
global using ControleCusto;
global using ControleHTML;
global using ControleHTML_Demo._Formulario;
global using Telmerix.ClassTelmerix;
global using GoStorage;
global using wsDocumentos = SyvaVia.wsDocumentos;
global using Properties = SyvaVia.Properties;
