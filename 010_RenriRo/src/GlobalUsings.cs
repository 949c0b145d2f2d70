// Namespaces the project's files use without a using directive (project-wide imports).
global using SyvaVia;
