/*
 * Defines the contract for a parsed row. Convert fills fields from a column-keyed dictionary,
 * Revert rebuilds that dictionary, and Update and Insert write the row back to its table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WeldaNex
{
    public abstract class SAParsedDataBase
    {
        public abstract void Convert( Dictionary<string, string> dbDic );
        public abstract Dictionary<string, string> Revert();
        public abstract void Update( string targetColumn );
        public abstract void Insert( bool replace );
    }
}
