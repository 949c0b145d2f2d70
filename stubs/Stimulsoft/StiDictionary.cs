// Stand-in for Stimulsoft Reports.Net: dictionary members used by SyvaVia (the dictionary itself is in
// StiReport.SyraNor.cs).
using System.Linq;

namespace Stimulsoft.Report.Dictionary
{
    public partial class StiDictionary
    {
        /// <summary>
        /// Binds the registered data to the dictionary. The stand-in binds it at Render (the first
        /// registered table serves when no data source of the template matches), so nothing is left
        /// to do here.
        /// </summary>
        public void Synchronize()
        {
        }
    }

    public partial class StiVariablesCollection
    {
        public bool Contains(string name)
        {
            return this[name] != null;
        }

        public int Count
        {
            get { return this.Cast<StiVariable>().Count(); }
        }

        /// <summary>Sets the value of the variable of that name, adding it when the template lacks it.</summary>
        public void Add(string name, object value)
        {
            StiVariable variable = this[name];
            if (variable == null)
            {
                variable = new StiVariable("", name, value != null ? value.GetType() : typeof(object));
                Add(variable);
            }
            variable.ValueObject = value;
        }
    }
}
