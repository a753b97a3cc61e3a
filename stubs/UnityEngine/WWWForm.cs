// Stand-in for UnityEngine.WWWForm: the fields and files of a form post.
using System.Collections.Generic;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
        internal readonly List<(string Name, byte[] Data, string FileName)> m_files = new List<(string, byte[], string)>();

        public void AddField(string p_name, string p_value)
        {
            m_fields.Add(new KeyValuePair<string, string>(p_name, p_value));
        }

        public void AddBinaryData(string p_name, byte[] p_data, string p_fileName)
        {
            m_files.Add((p_name, p_data, p_fileName));
        }
    }
}
