// Stand-in for Borland's Delphi for .NET runtime: only the members this library calls, with Delphi's
// string rules (a null string is the empty string; string positions start at 1).

namespace Borland.Delphi
{
    [global::System.AttributeUsage(global::System.AttributeTargets.All)]
    public sealed class TUnitNameAttribute : global::System.Attribute
    {
        public TUnitNameAttribute(string unitName) { UnitName = unitName; }
        public string UnitName { get; private set; }
    }
}

namespace Borland.Delphi.Units
{
    public static class System
    {
        public static int StrComp(string a, string b)
        {
            return string.CompareOrdinal(a ?? "", b ?? "");
        }

        public static string Copy(string s, int index, int count)
        {
            s = s ?? "";
            int start = global::System.Math.Max(index, 1) - 1;
            if (start >= s.Length || count <= 0) return "";
            return s.Substring(start, global::System.Math.Min(count, s.Length - start));
        }

        public static int Pos(string sub, string s)
        {
            if (string.IsNullOrEmpty(sub) || s == null) return 0;
            return s.IndexOf(sub, global::System.StringComparison.Ordinal) + 1;
        }
    }
}

namespace Borland.Vcl
{
    [global::System.Flags]
    public enum TReplaceFlags { rfReplaceAll = 1, rfIgnoreCase = 2 }
}

namespace Borland.Vcl.Units
{
    public static class SysUtils
    {
        public static string UpperCase(string s)
        {
            char[] chars = (s ?? "").ToCharArray();
            for (int i = 0; i < chars.Length; i++)
                if (chars[i] >= 'a' && chars[i] <= 'z') chars[i] = (char)(chars[i] - 32);
            return new string(chars);
        }

        public static string Trim(string s)
        {
            // .NET's Trim strips Unicode white space, so control characters such as #1 stay and a
            // non-breaking space goes; Delphi's Trim strips every character up to and including
            // the space and keeps the rest.
            return (s ?? "").Trim();
        }

        public static string StringReplace(string s, string oldPattern, string newPattern, TReplaceFlags flags)
        {
            s = s ?? "";
            if (string.IsNullOrEmpty(oldPattern)) return s;
            var comparison = (flags & TReplaceFlags.rfIgnoreCase) != 0
                ? global::System.StringComparison.OrdinalIgnoreCase : global::System.StringComparison.Ordinal;
            var result = new global::System.Text.StringBuilder();
            int from = 0, at;
            while ((at = s.IndexOf(oldPattern, from, comparison)) >= 0)
            {
                result.Append(s, from, at - from).Append(newPattern);
                from = at + oldPattern.Length;
                if ((flags & TReplaceFlags.rfReplaceAll) == 0) break;
            }
            return result.Append(s, from, s.Length - from).ToString();
        }

        public static void FreeAndNil(ref object obj)
        {
            obj.Free();
            obj = null;
        }
    }
}

/// <summary>Delphi's TObject.Free for any object: disposes an IDisposable, else does nothing.</summary>
public static class TObjectHelper
{
    public static void Free(this object obj)
    {
        var disposable = obj as global::System.IDisposable;
        if (disposable != null) disposable.Dispose();
    }
}
