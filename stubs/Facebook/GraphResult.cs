// Part of the Facebook stand-in: the answer of the local graph to one call.
using UnityEngine;

namespace Facebook.Unity
{
    internal sealed class GraphResult : IGraphResult
    {
        internal GraphResult(string p_error, string p_rawResult, Texture2D p_texture)
        {
            Error = p_error;
            RawResult = p_rawResult;
            Texture = p_texture;
        }

        public string Error { get; }

        public string RawResult { get; }

        public Texture2D Texture { get; }
    }
}
