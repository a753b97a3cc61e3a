/*
 * Attribute types that hold member settings. JsonIgnore stores JsonIgnoreWhen flags, defaulting to
 * both Serializing and Deserializing. JsonIgnoreMember can be applied several times to one class
 * or struct and stores member names in a HashSet, which drops duplicates. JsonInclude is a marker
 * with no data. JsonAlias stores an alias name and whether the original name is also accepted,
 * false by default.
 */
using System;
using System.Collections.Generic;


namespace LitJson {

  [AttributeUsage (AttributeTargets.Property | AttributeTargets.Field)]
  public class JsonIgnore : System.Attribute {
      public JsonIgnore() {
          Usage = JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing;
      }

      public JsonIgnore(JsonIgnoreWhen usage) {
          Usage = usage;
      }

    public JsonIgnoreWhen Usage {
      get;
      private set;
    }
  }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    public class JsonIgnoreMember : System.Attribute {
        /// <summary>
        /// Casting the params array to ICollection&lt;string&gt; routes the call to the other
        /// constructor.
        /// </summary>
        public JsonIgnoreMember(params string[] members) : this((ICollection<string>)members) { }

        public JsonIgnoreMember(ICollection<string> members) {
            Members = new HashSet<string>(members);
        }

        public HashSet<string> Members {
            get;
            private set;
        }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class JsonInclude : System.Attribute { }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class JsonAlias : System.Attribute {
        public JsonAlias(string aliasName, bool acceptOriginalName = false) {
            Alias = aliasName;
            AcceptOriginal = acceptOriginalName;
        }

        public string Alias {
            get;
            private set;
        }

        public bool AcceptOriginal {
            get;
            private set;
        }
    }

}
