using System;
using System.Text.RegularExpressions;

namespace Any.IO
{
    /// <summary>
    /// A piece found by TextManager.Test, or a value read through one. The piece has an outer part
    /// (the whole match or element) and an inner part (the group, the text between start and end,
    /// or the element's content). Methods without a value read; methods given a value return the
    /// whole text with the change made (the source itself is not changed). Names in Second and
    /// SecondClear are found case aside; a name's value follows it after an optional ':' or '=',
    /// quoted, or up to one of ; , } &gt; &lt; quotes and white space; a name that ends with a quote
    /// (such as content=" or a lone ") opens the value, which runs to the next such quote.
    /// </summary>
    public class TempClear
    {
        private readonly string _text;
        private readonly string _start;
        private readonly string _end;
        private readonly int _group;
        private int _pos = -1;
        private int _length;
        private int _matchEnd;
        private int _matchStart;
        private int _innerStart;
        private int _innerLength;
        private int _tagEnd = -1;
        private readonly string _value;
        private readonly string _rest;
        private readonly string[] _parts;

        /// <summary>
        /// A piece of nothing: nothing found, every reading empty.
        /// </summary>
        public TempClear()
        {
            _text = string.Empty;
            _start = string.Empty;
        }

        internal TempClear(string text, string start, string end, int group)
        {
            _text = text ?? string.Empty;
            _start = start ?? string.Empty;
            _end = end;
            _group = group;
            Locate(0);
        }

        private TempClear(string value, string rest, string[] parts)
        {
            _text = value ?? string.Empty;
            _value = value ?? string.Empty;
            _rest = rest;
            _parts = parts;
        }

        /// <summary>
        /// Where the piece begins in the text, -1 when nothing was found.
        /// </summary>
        public int Pos
        {
            get { return _pos; }
        }

        /// <summary>
        /// The inner part.
        /// </summary>
        public TempClear Frist()
        {
            return Result(-1 == _pos ? string.Empty : _text.Substring(_innerStart, _innerLength));
        }

        /// <summary>
        /// The text with the inner part replaced.
        /// </summary>
        public TempClear Frist(string value)
        {
            return Result(Splice(_innerStart, _innerLength, value));
        }

        /// <summary>
        /// The outer part; ToStringArr gives [outer, inner, inner start, inner end], or
        /// ["", "", "-1", "-1"] when nothing was found.
        /// </summary>
        public TempClear FristClear()
        {
            if (-1 == _pos)
            {
                return new TempClear(string.Empty, null, new string[] { string.Empty, string.Empty, "-1", "-1" });
            }
            return new TempClear(_text.Substring(_pos, _length), null, new string[] { _text.Substring(_pos, _length),
                _text.Substring(_innerStart, _innerLength), _innerStart.ToString(), (_innerStart + _innerLength).ToString() });
        }

        /// <summary>
        /// The text with the outer part replaced.
        /// </summary>
        public TempClear FristClear(string value)
        {
            return FristClear(value, false);
        }

        /// <summary>
        /// The text with the outer part replaced; with isAll every later piece too.
        /// </summary>
        public TempClear FristClear(string value, bool isAll)
        {
            string text = Splice(_pos, _length, value);
            if (isAll && -1 != _pos)
            {
                TempClear next = new TempClear(text, _start, _end, _group);
                next.Locate(_pos + (value ?? string.Empty).Length);
                return next.FristClear(value, true);
            }
            return Result(text);
        }

        /// <summary>
        /// The text with the value put at the end of the inner part.
        /// </summary>
        public TempClear Zero(string value)
        {
            return Result(Splice(_innerStart + _innerLength, 0, value));
        }

        /// <summary>
        /// The text with the value put at the start of the inner part.
        /// </summary>
        public TempClear ZeroClear(string value)
        {
            return Result(Splice(_innerStart, 0, value));
        }

        /// <summary>
        /// The value of the name after the match (in an element: in its opening tag); for a group
        /// the pattern names, that group's match (empty when it took no part). A closing tag as
        /// the name (such as "&lt;/bean&gt;") gives the text from the piece's start through the
        /// next such tag, or the outer part when none follows.
        /// </summary>
        public TempClear Second(string name)
        {
            if (null != _match && IsGroup(name))
            {
                return Result(_match.Groups[name].Value);
            }
            if (-1 != _pos && null != name && name.StartsWith("</") && name.EndsWith(">"))
            {
                int close = IndexOf(name, _matchEnd);
                return Result(-1 == close ? _text.Substring(_pos, _length) : _text.Substring(_pos, close + name.Length - _pos));
            }
            int[] found = FindInTag(name);
            return Result(null == found ? string.Empty : _text.Substring(found[0], found[1]));
        }

        /// <summary>
        /// The text with the name's value set; an element without the name gets it as an attribute.
        /// The result keeps the piece, so a further Second sets another name on it.
        /// </summary>
        public TempClear Second(string name, string value)
        {
            int[] found = FindInTag(name);
            if (null != found)
            {
                return Changed(Splice(found[0], found[1], value));
            }
            if (-1 == _tagEnd)
            {
                return Result(_text);
            }
            int at = '/' == _text[_tagEnd - 1] ? _tagEnd - 1 : _tagEnd;
            return Changed(_text.Substring(0, at).TrimEnd() + string.Format(" {0}=\"{1}\"", name, value) + _text.Substring(at));
        }

        /// <summary>
        /// The value of key within the block named by owner (up to its '}'), as in
        /// "owner{key:value;}"; ToSimpleString gives the text without that key and value. The owner
        /// is looked for from the piece on, else from the start of the text.
        /// </summary>
        public TempClear SecondClear(string owner, string key)
        {
            int[] found = FindInBlock(owner, key);
            if (null == found)
            {
                return new TempClear(string.Empty, _text, null);
            }
            int end = found[0] + found[1];
            while (end < _text.Length && ('"' == _text[end] || '\'' == _text[end] || ' ' == _text[end]))
            {
                end++;
            }
            if (end < _text.Length && (';' == _text[end] || ',' == _text[end]))
            {
                end++;
            }
            return new TempClear(_text.Substring(found[0], found[1]), _text.Remove(found[2], end - found[2]), null);
        }

        /// <summary>
        /// The text with key's value in the owner's block set; a missing key is added as
        /// "key:value;" after the block's '{'.
        /// </summary>
        public TempClear SecondClear(string owner, string key, string value)
        {
            int[] found = FindInBlock(owner, key);
            if (null != found)
            {
                return Result(Splice(found[0], found[1], value));
            }
            int at = OwnerAt(owner);
            int brace = -1 == at ? -1 : _text.IndexOf('{', at);
            return Result(-1 == brace ? _text : _text.Insert(brace + 1, string.Format("{0}:{1};", key, value)));
        }

        /// <summary>
        /// The text between owner and the next key when the match itself holds both, as in a match
        /// articleurl="a.html" read with ("=\"", "\"") giving a.html; else as SecondClear(owner, key).
        /// </summary>
        public TempClear ThirdClear(string owner, string key)
        {
            int at = -1 == _pos ? -1 : IndexOf(owner, _matchStart);
            int end = -1 == at ? -1 : IndexOf(key, at + owner.Length);
            if (-1 != end && end + key.Length <= _matchEnd)
            {
                return Result(_text.Substring(at + owner.Length, end - at - owner.Length));
            }
            return SecondClear(owner, key);
        }

        /// <summary>
        /// Same as SecondClear(owner, key, value).
        /// </summary>
        public TempClear ThirdClear(string owner, string key, string value)
        {
            return SecondClear(owner, key, value);
        }

        public string[] ToStringArr()
        {
            return _parts ?? new string[] { ToString() };
        }

        public string ToSimpleString()
        {
            return _rest ?? ToString();
        }

        public override string ToString()
        {
            return _value ?? _text;
        }

        private TempClear Result(string value)
        {
            return new TempClear(value, null, null);
        }

        private string Splice(int at, int length, string value)
        {
            return -1 == _pos ? _text : _text.Substring(0, at) + value + _text.Substring(at + length);
        }

        private int IndexOf(string name, int from)
        {
            return string.IsNullOrEmpty(name) || from > _text.Length ? -1 : _text.IndexOf(name, from, StringComparison.OrdinalIgnoreCase);
        }

        private void Locate(int from)
        {
            _pos = -1;
            _tagEnd = -1;
            _match = null;
            if (null != _end)
            {
                int i = IndexOf(_start, from);
                int j = -1 == i ? -1 : IndexOf(_end, i + _start.Length);
                if (-1 != j)
                {
                    _matchStart = i;
                    Set(i, j + _end.Length - i, i + _start.Length, j - i - _start.Length, i + _start.Length);
                }
                return;
            }
            Match m = new Regex(_start, RegexOptions.IgnoreCase | RegexOptions.Singleline).Match(_text, Math.Min(from, _text.Length));
            if (!m.Success)
            {
                return;
            }
            _matchStart = m.Index;
            _match = m;
            if (0 <= _group)
            {
                Group g = m.Groups[_group];
                Set(m.Index, m.Length, g.Index, g.Length, m.Index + m.Length);
                return;
            }
            int lt = _text.LastIndexOf('<', m.Index);
            int gt = -1 == lt ? -1 : _text.IndexOf('>', lt);
            if (-1 != lt && gt >= m.Index && lt + 1 < _text.Length && char.IsLetter(_text[lt + 1]))
            {
                SetElement(lt, gt, m.Index + m.Length);
                return;
            }
            Group inner = 1 < m.Groups.Count ? m.Groups[1] : m.Groups[0];
            Set(m.Index, m.Length, inner.Index, inner.Length, m.Index + m.Length);
        }

        private void SetElement(int lt, int gt, int matchEnd)
        {
            string name = Regex.Match(_text.Substring(lt + 1), @"^[\w:-]+").Value;
            _tagEnd = gt;
            if ('/' == _text[gt - 1])
            {
                Set(lt, gt + 1 - lt, gt + 1, 0, matchEnd);
                return;
            }
            int depth = 1;
            Regex tags = new Regex(@"<(/?)" + Regex.Escape(name) + @"\b[^>]*?(/?)>", RegexOptions.IgnoreCase);
            for (Match t = tags.Match(_text, gt + 1); t.Success; t = t.NextMatch())
            {
                if ("/" == t.Groups[2].Value)
                {
                    continue;
                }
                depth += "/" == t.Groups[1].Value ? -1 : 1;
                if (0 == depth)
                {
                    Set(lt, t.Index + t.Length - lt, gt + 1, t.Index - gt - 1, matchEnd);
                    return;
                }
            }
            Set(lt, gt + 1 - lt, gt + 1, 0, matchEnd);
        }

        private void Set(int pos, int length, int innerStart, int innerLength, int matchEnd)
        {
            _pos = pos;
            _length = length;
            _innerStart = innerStart;
            _innerLength = innerLength;
            _matchEnd = matchEnd;
        }

        /// <summary>
        /// The name's value after the match, else (in an element) anywhere in its opening tag:
        /// [value start, value length].
        /// </summary>
        private int[] FindInTag(string name)
        {
            if (-1 == _pos)
            {
                return null;
            }
            int limit = -1 == _tagEnd ? _text.Length : _tagEnd;
            int[] found = FindValue(IndexOf(name, _matchEnd), name, limit);
            return null == found && -1 != _tagEnd ? FindValue(IndexOf(name, _pos), name, limit) : found;
        }

        /// <summary>
        /// [value start, value length, key start] of key in owner's block.
        /// </summary>
        private int[] FindInBlock(string owner, string key)
        {
            int at = OwnerAt(owner);
            if (-1 == at)
            {
                return null;
            }
            int close = _text.IndexOf('}', at + owner.Length);
            int keyAt = IndexOf(key, at + owner.Length);
            int[] found = FindValue(keyAt, key, -1 == close ? _text.Length : close);
            return null == found ? null : new int[] { found[0], found[1], keyAt };
        }

        /// <summary>
        /// Where the owner is named: from the piece on, else from the start of the text.
        /// </summary>
        private int OwnerAt(string owner)
        {
            int at = IndexOf(owner, Math.Max(0, _pos));
            return -1 == at ? IndexOf(owner, 0) : at;
        }

        private int[] FindValue(int at, string name, int limit)
        {
            if (-1 == at || at >= limit)
            {
                return null;
            }
            int i = at + name.Length;
            if (name.EndsWith("\"") || name.EndsWith("'"))
            {
                int quote = _text.IndexOf(name[name.Length - 1], i);
                return -1 == quote ? null : new int[] { i, quote - i };
            }
            if (i < _text.Length && ('"' == _text[i] || '\'' == _text[i]) && i + 1 < _text.Length && (':' == _text[i + 1] || '=' == _text[i + 1]))
            {
                i++;
            }
            i = SkipSpace(i);
            if (i < _text.Length && (':' == _text[i] || '=' == _text[i]))
            {
                i = SkipSpace(i + 1);
            }
            if (i < _text.Length && ('"' == _text[i] || '\'' == _text[i]))
            {
                int close = _text.IndexOf(_text[i], i + 1);
                return -1 == close ? null : new int[] { i + 1, close - i - 1 };
            }
            int end = i;
            while (end < _text.Length && -1 == ";,}><\"'".IndexOf(_text[end]) && !char.IsWhiteSpace(_text[end]))
            {
                end++;
            }
            return new int[] { i, end - i };
        }

        private int SkipSpace(int i)
        {
            while (i < _text.Length && char.IsWhiteSpace(_text[i]))
            {
                i++;
            }
            return i;
        }

        /// <summary>
        /// The changed text with the piece found in it again (the text before the piece is unchanged).
        /// </summary>
        private TempClear Changed(string text)
        {
            return new TempClear(text, _start, _end, _group);
        }

        /// <summary>
        /// The pattern's match, when the piece was found by a pattern.
        /// </summary>
        private Match _match;

        /// <summary>
        /// Whether the pattern has a group of that name.
        /// </summary>
        private bool IsGroup(string name)
        {
            return -1 != new Regex(_start).GroupNumberFromName(name);
        }
    }
}
