/*
 * Dictionary whose indexer setter calls Add, so assigning a key that is already present throws
 * instead of replacing the entry; reading works as usual.
 */
using System.Collections.Generic;
using System.Data;

namespace ControleCusto
{
    public class GoDataSources<GoDataSourceTipo, DataTable> : Dictionary<GoDataSourceTipo, DataTable>
    {
        new public DataTable this[GoDataSourceTipo key]
        {
            set
            {
                base.Add(key, value);
            }
            get
            {
                return base[key];
            }
        }
    }
}
