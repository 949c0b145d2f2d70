using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly: AssemblyTitle("SyvaVia")]

// Setting ComVisible to false makes the types in this assembly not visible 
// to COM components.  If you need to access a type in this assembly from 
// COM, set the ComVisible attribute to true on that type.
[assembly: ComVisible(false)]

#if !SILVERLIGHT
// The following GUID is for the ID of the typelib if this project is exposed to COM
[assembly: Guid("F4AAA2FB-ED36-4E1A-B40E-8EE925493679")]
#endif
