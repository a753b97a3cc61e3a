// Stand-in for Facebook.Unity.IGraphResult: the answer to a Graph API call.
using UnityEngine;

namespace Facebook.Unity
{
    public interface IGraphResult
    {
        /// <summary>Null or empty when the call worked.</summary>
        string Error { get; }

        /// <summary>The answer's JSON text; empty for a picture.</summary>
        string RawResult { get; }

        /// <summary>The picture, when a picture was asked for.</summary>
        Texture2D Texture { get; }
    }
}
