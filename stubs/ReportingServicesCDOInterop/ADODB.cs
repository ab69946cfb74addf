// Stand-in for the ADODB COM interop types (Fields, Field, Stream) that CDO hands out:
// a field bag with pending deletes and a text stream that hands what was written to its owner.
using System;
using System.Collections.Generic;
using System.Text;

namespace ADODB
{
    public class Field
    {
        public Field(string name) { Name = name; }
        public string Name { get; private set; }
        public object Value { get; set; }
    }

    public class Fields
    {
        private readonly Dictionary<string, Field> m_fields = new Dictionary<string, Field>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Field> m_pending = new Dictionary<string, Field>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> m_deleted = new List<string>();

        /// <summary>A field by name; a new field is kept once Update is called.</summary>
        public Field this[string name]
        {
            get
            {
                Field f;
                if (m_fields.TryGetValue(name, out f) || m_pending.TryGetValue(name, out f))
                    return f;
                f = new Field(name);
                m_pending[name] = f;
                return f;
            }
        }

        public int Count { get { return m_fields.Count; } }

        public void Delete(string name)
        {
            m_deleted.Add(name);
        }

        public void Update()
        {
            foreach (string name in m_deleted)
            {
                m_fields.Remove(name);
                m_pending.Remove(name);
            }
            m_deleted.Clear();
            foreach (KeyValuePair<string, Field> p in m_pending)
                m_fields[p.Key] = p.Value;
            m_pending.Clear();
        }

        /// <summary>The updated value of a field, or null.</summary>
        public object GetValue(string name)
        {
            Field f;
            return m_fields.TryGetValue(name, out f) ? f.Value : null;
        }
    }

    public class Stream
    {
        private readonly StringBuilder m_text = new StringBuilder();
        private readonly Action<string> m_commit;

        public Stream(Action<string> commit) { m_commit = commit; }

        public string Charset { get; set; }

        public void WriteText(string data)
        {
            m_text.Append(data);
        }

        public void Flush()
        {
            m_commit(m_text.ToString());
        }

        public void Close()
        {
            Flush();
        }
    }
}
