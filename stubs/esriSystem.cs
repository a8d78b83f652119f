// Stand-in for the host's system library (not the product): the few value types that src/ uses.
using System.Collections.Generic;

namespace ESRI.ArcGIS.esriSystem
{
    /// <summary>The name of a dataset, which identifies it without opening it.</summary>
    public interface IName
    {
        string NameString { get; }
    }

    public interface IPropertySet
    {
        void SetProperty(string name, object value);
        int Count { get; }
    }

    public class PropertySetClass : IPropertySet
    {
        private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

        public void SetProperty(string name, object value) { m_values[name] = value; }
        public int Count { get { return m_values.Count; } }
        /// <summary>
        /// This stub's ToString lists the properties as name=value pairs joined by commas. The
        /// library's PropertySet is a COM class and gives no such listing.
        /// </summary>
        public override string ToString()
        {
            List<string> parts = new List<string>();
            foreach (KeyValuePair<string, object> kv in m_values) parts.Add(kv.Key + "=" + kv.Value);
            return string.Join(", ", parts);
        }
    }

    public interface IStringArray
    {
        int Count { get; }
        string get_Element(int index);
        void Add(string value);
        void Remove(int index);
    }

    public class StrArrayClass : IStringArray
    {
        internal readonly List<string> Items = new List<string>();

        public int Count { get { return Items.Count; } }
        public string get_Element(int index) { return Items[index]; }
        public void Add(string value) { Items.Add(value); }
        public void Remove(int index) { Items.RemoveAt(index); }
    }
}
