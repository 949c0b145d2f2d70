/*
 * Compares DataColumn objects by value. Two columns count as equal when their ColumnName strings
 * match exactly, case included, and their DataType is the same, whatever table they belong to.
 */
using System.Collections.Generic;
using System.Data;

namespace DALTelmerix
{
    internal class DataColumnEqualityComparer : IEqualityComparer<DataColumn>
    {

        public static DataColumnEqualityComparer Instance = new DataColumnEqualityComparer();
   
    
        private DataColumnEqualityComparer() { }
            
        public bool Equals(DataColumn x, DataColumn y)
        {
            
            if (x.ColumnName != y.ColumnName)
                return false;
            
            if (x.DataType != y.DataType)
                return false;

       
            return true;
        }


        public int GetHashCode(DataColumn obj)
        {
            int hashCode = 17;
            // Mixes in the same two fields that Equals checks, so columns that Equals treats as
            // equal always get equal hash codes.
            hashCode = 31 * hashCode + obj.ColumnName.GetHashCode();
            hashCode = 31 * hashCode + obj.DataType.GetHashCode();

            return hashCode;
        }
    }

}
