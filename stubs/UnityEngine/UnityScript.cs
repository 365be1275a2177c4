// Stand-in for the UnityScript / Boo runtime that the decompiled scripts use, written for this project from
// the calls they make; it is not Unity's code.
using System;
using System.Collections;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static int UnboxInt32(object o) { return Convert.ToInt32(o); }
    }
}

namespace UnityScript.Lang
{
    // UnityScript's dynamic Array: a list of objects whose indexer grows it.
    public class Array : CollectionBase
    {
        public Array() { }
        public Array(IEnumerable items) { foreach (var i in items) InnerList.Add(i); }
        public static implicit operator Array(System.Array a) { return new Array(a); }
        public int length { get { return InnerList.Count; } }
        public void Add(object value) { InnerList.Add(value); }
        public int Push(object value) { InnerList.Add(value); return InnerList.Count; }
        public object this[int index]
        {
            get { return InnerList[index]; }
            set { while (InnerList.Count <= index) InnerList.Add(null); InnerList[index] = value; }
        }
        public System.Array ToBuiltin(Type type)
        {
            var a = System.Array.CreateInstance(type, InnerList.Count);
            for (int i = 0; i < InnerList.Count; i++) a.SetValue(Convert.ChangeType(InnerList[i], type), i);
            return a;
        }
    }
}
