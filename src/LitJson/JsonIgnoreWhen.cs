using System;

namespace LitJson {

  /// <summary>
  /// When a JsonIgnore member is left out: when writing, when reading, or both.
  /// </summary>
  [Flags]
  public enum JsonIgnoreWhen {
    Serializing = 1,
    Deserializing = 2
  }

}
