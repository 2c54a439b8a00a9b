// A plain stand-in for UnityScript's runtime array, UnityScript.Lang.Array: a growable list of objects.
using System.Collections;

namespace UnityScript.Lang
{
    public class Array : ArrayList
    {
        public Array() { }
        public Array(ICollection items) : base(items) { }
        public int length => Count;
        public static explicit operator Array(System.Array items) => new Array(items);
    }
}
