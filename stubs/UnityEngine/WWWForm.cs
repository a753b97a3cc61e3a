// Stand-in for UnityEngine.WWWForm: the files and text fields of a form post.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity's WWWForm also builds the encoded request body and headers; this stub only records the
    /// fields and files in order.
    /// </summary>
    public class WWWForm
    {
        internal readonly List<(string Name, byte[] Data, string FileName)> m_files = new List<(string, byte[], string)>();
        internal readonly List<(string Name, string Value)> m_fields = new List<(string, string)>();

        public void AddBinaryData(string p_name, byte[] p_data, string p_fileName)
        {
            m_files.Add((p_name, p_data, p_fileName));
        }

        public void AddField(string p_fieldName, string p_value)
        {
            m_fields.Add((p_fieldName, p_value));
        }
    }
}
