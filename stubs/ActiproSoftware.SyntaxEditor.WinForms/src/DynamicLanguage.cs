// Stand-in for ActiproSoftware.SyntaxEditor.Addons.Dynamic (WinForms): a language whose lexer is
// read from an XML definition (styles, triggers, lexical states with explicit/regex pattern groups
// and scoped child states) and that cuts and colours tokens by those rules. Patterns are .NET
// regular expressions.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using ActiproSoftware.SyntaxEditor.Addons.Dynamic;

namespace ActiproSoftware.SyntaxEditor
{
    /// <summary>
    /// One way of matching text at an offset, giving a token key, ID and style.
    /// </summary>
    public class LexicalPatternGroup
    {
        private readonly List<string> _words = new List<string>();
        private readonly List<string> _regexPatterns = new List<string>();
        private Regex _regex;
        private Regex _lookAhead;

        public LexicalPatternGroup(bool isRegex, string tokenKey, int tokenID, HighlightingStyle style, bool caseSensitive, string lookAhead)
        {
            IsRegex = isRegex;
            TokenKey = tokenKey;
            TokenID = tokenID;
            Style = style;
            CaseSensitive = caseSensitive;
            if (!string.IsNullOrEmpty(lookAhead))
            {
                _lookAhead = new Regex(@"\G(?:" + lookAhead + ")", caseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase);
            }
        }

        public bool IsRegex { get; }
        public string TokenKey { get; }
        public int TokenID { get; }
        public HighlightingStyle Style { get; }
        public bool CaseSensitive { get; }

        public void AddPattern(string pattern)
        {
            if (IsRegex)
            {
                _regexPatterns.Add(pattern);
                _regex = new Regex(@"\G(?:" + string.Join("|", _regexPatterns) + ")", CaseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase);
            }
            else
            {
                _words.Add(pattern);
            }
        }

        /// <summary>
        /// The length of the longest match at the offset, or 0 when nothing matches.
        /// </summary>
        public int Match(string text, int offset) => Math.Max(0, MatchLength(text, offset));

        /// <summary>
        /// The length of the longest match at the offset (a regex may match empty text), or -1 when
        /// nothing matches.
        /// </summary>
        public int MatchLength(string text, int offset)
        {
            int length = -1;
            if (IsRegex)
            {
                var match = _regex?.Match(text, offset);
                if (match != null && match.Success && LookAheadMatches(text, offset + match.Length))
                {
                    length = match.Length;
                }
            }
            else
            {
                var comparison = CaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
                foreach (var word in _words)
                {
                    if (word.Length > length && offset + word.Length <= text.Length
                        && string.Compare(text, offset, word, 0, word.Length, comparison) == 0
                        && LookAheadMatches(text, offset + word.Length))
                    {
                        length = word.Length;
                    }
                }
            }

            return length;
        }

        private bool LookAheadMatches(string text, int offset) => _lookAhead == null || _lookAhead.IsMatch(text, offset);
    }

    /// <summary>
    /// The start and end patterns by which a child state is entered and left.
    /// </summary>
    public class LexicalScope
    {
        public LexicalPatternGroup StartLexicalPatternGroup { get; set; }
        public LexicalPatternGroup EndLexicalPatternGroup { get; set; }
    }

    public class LexicalState
    {
        public LexicalState(SyntaxLanguage language, string key)
        {
            Language = language;
            Key = key;
        }

        public SyntaxLanguage Language { get; }
        public string Key { get; }
        public string DefaultTokenKey { get; set; }
        public int DefaultTokenID { get; set; }
        public HighlightingStyle DefaultHighlightingStyle { get; set; }
        public List<LexicalPatternGroup> LexicalPatternGroups { get; } = new List<LexicalPatternGroup>();
        public List<LexicalScope> LexicalScopes { get; } = new List<LexicalScope>();
        public List<LexicalState> ChildLexicalStates { get; } = new List<LexicalState>();

        /// <summary>
        /// A language whose default state lexes the text of this state (until this state's end scope).
        /// </summary>
        public Addons.Dynamic.DynamicSyntaxLanguage ChildLanguage { get; set; }
        public override string ToString() => Key;
    }
}

namespace ActiproSoftware.SyntaxEditor.Addons.Dynamic
{
    /// <summary>
    /// A language defined by lexical states read from an XML definition.
    /// </summary>
    public class DynamicSyntaxLanguage : MergableSyntaxLanguage
    {
        public DynamicSyntaxLanguage()
        {
        }

        public DynamicSyntaxLanguage(string key, bool secure)
            : base(key, secure)
        {
        }

        public KeyedCollection<LexicalState> LexicalStates { get; } = new KeyedCollection<LexicalState>(s => s.Key);

        public KeyedCollection<HighlightingStyle> HighlightingStyles { get; } = new KeyedCollection<HighlightingStyle>(s => s.Key);

        public KeyedCollection<Trigger> Triggers { get; } = new KeyedCollection<Trigger>(t => t.Key);

        public LexicalState DefaultLexicalState => LexicalStates.Count > 0 ? (LexicalStates["DefaultState"] ?? LexicalStates[0]) : null;

        /// <summary>
        /// Raises any trigger whose text now ends before the caret, where the trigger names no states
        /// or names the state of the token before the caret.
        /// </summary>
        protected override void OnSyntaxEditorKeyTyped(SyntaxEditor syntaxEditor, KeyTypedEventArgs e)
        {
            var text = syntaxEditor.Document.Text;
            var caret = Math.Min(syntaxEditor.Caret.Offset, text.Length);
            foreach (var trigger in Triggers)
            {
                var triggerText = trigger.TriggerText;
                if (!string.IsNullOrEmpty(triggerText) && caret >= triggerText.Length
                    && string.CompareOrdinal(text, caret - triggerText.Length, triggerText, 0, triggerText.Length) == 0
                    && (trigger.ValidLexicalStates.Count == 0
                        || trigger.ValidLexicalStates.Contains(syntaxEditor.Document.Tokens.GetTokenAtOffset(caret - 1)?.LexicalState?.Key)))
                {
                    OnSyntaxEditorTriggerActivated(syntaxEditor, new TriggerEventArgs(trigger));
                }
            }
        }

        /// <summary>
        /// Cuts the text into tokens: at each offset the end scope of the current state is tried
        /// first, then the start scopes of its child states, then its pattern groups (the longest
        /// match wins, the earlier group on a tie); text no rule matches joins the state's default token.
        /// </summary>
        internal override List<IToken> Lex(string text)
        {
            var tokens = new List<IToken>();
            var state = DefaultLexicalState;
            if (state == null)
            {
                tokens.Add(new Token(0, text.Length, "DefaultToken", 0, null, null, this, LexicalParseFlags.None));
                return tokens;
            }

            var states = new Stack<KeyValuePair<LexicalState, LexicalScope>>();
            states.Push(new KeyValuePair<LexicalState, LexicalScope>(state, null));
            int offset = 0, defaultStart = -1;
            while (offset < text.Length)
            {
                var scopeState = states.Peek().Key;
                var scope = states.Peek().Value;
                state = scopeState.ChildLanguage?.DefaultLexicalState ?? scopeState;
                int length;
                if (scope?.EndLexicalPatternGroup != null && (length = scope.EndLexicalPatternGroup.MatchLength(text, offset)) >= 0)
                {
                    // An end scope that matches empty text (a look-ahead) leaves the state without a token.
                    FlushDefault(tokens, state, ref defaultStart, offset);
                    if (length > 0)
                    {
                        tokens.Add(CreateToken(offset, length, scope.EndLexicalPatternGroup, scopeState, LexicalParseFlags.LexicalStateEnd));
                    }

                    states.Pop();
                    offset += length;
                    continue;
                }

                var entered = false;
                foreach (var child in state.ChildLexicalStates)
                {
                    foreach (var childScope in child.LexicalScopes)
                    {
                        if (childScope.StartLexicalPatternGroup != null && (length = childScope.StartLexicalPatternGroup.Match(text, offset)) > 0)
                        {
                            FlushDefault(tokens, state, ref defaultStart, offset);
                            tokens.Add(CreateToken(offset, length, childScope.StartLexicalPatternGroup, child, LexicalParseFlags.LexicalStateStart));
                            states.Push(new KeyValuePair<LexicalState, LexicalScope>(child, childScope));
                            offset += length;
                            entered = true;
                            break;
                        }
                    }

                    if (entered)
                    {
                        break;
                    }
                }

                if (entered)
                {
                    continue;
                }

                LexicalPatternGroup best = null;
                int bestLength = 0;
                foreach (var group in state.LexicalPatternGroups)
                {
                    length = group.Match(text, offset);
                    if (length > bestLength)
                    {
                        best = group;
                        bestLength = length;
                    }
                }

                if (best != null)
                {
                    FlushDefault(tokens, state, ref defaultStart, offset);
                    tokens.Add(CreateToken(offset, bestLength, best, state, LexicalParseFlags.None));
                    offset += bestLength;
                    continue;
                }

                if (defaultStart < 0)
                {
                    defaultStart = offset;
                }

                offset++;
            }

            FlushDefault(tokens, states.Peek().Key.ChildLanguage?.DefaultLexicalState ?? states.Peek().Key, ref defaultStart, offset);
            return tokens;
        }

        private Token CreateToken(int offset, int length, LexicalPatternGroup group, LexicalState state, LexicalParseFlags flags)
        {
            return new Token(offset, length, group.TokenKey, group.TokenID, group.Style, state, state.Language, flags);
        }

        private void FlushDefault(List<IToken> tokens, LexicalState state, ref int defaultStart, int offset)
        {
            if (defaultStart >= 0)
            {
                tokens.Add(new Token(defaultStart, offset - defaultStart, state.DefaultTokenKey ?? "DefaultToken", state.DefaultTokenID,
                    state.DefaultHighlightingStyle, state, state.Language, LexicalParseFlags.None));
                defaultStart = -1;
            }
        }

        /// <summary>
        /// Reads a language definition. The root's SyntaxLanguageTypeName names the language class to
        /// create ("Namespace.Type, Assembly"; it takes the key and secure flag); styles, triggers and
        /// lexical states follow. Child languages (under ChildLanguages: a nested SyntaxLanguage, or a
        /// ChildLanguage element whose Path names another definition file beside this one) lex the
        /// text of the states that name them in their ChildLanguage attribute.
        /// </summary>
        public static DynamicSyntaxLanguage LoadFromXml(string path, int encryptionKey)
        {
            // Any non-zero key makes this stub throw NotSupportedException, whereas Actipro's
            // LoadFromXml uses the key to read a definition that was encrypted with it; here only
            // plain definitions load, passed with a key of 0.
            if (encryptionKey != 0)
            {
                throw new NotSupportedException("Encrypted language definitions are not supported.");
            }

            return Load(XDocument.Load(path).Root, System.IO.Path.GetDirectoryName(path));
        }

        private static DynamicSyntaxLanguage Load(XElement root, string folder)
        {
            var key = (string)root.Attribute("Key") ?? "Custom";
            var secure = string.Equals((string)root.Attribute("Secure"), "True", StringComparison.OrdinalIgnoreCase);
            var typeName = (string)root.Attribute("SyntaxLanguageTypeName");
            DynamicSyntaxLanguage language;
            if (string.IsNullOrEmpty(typeName))
            {
                language = new DynamicOutliningSyntaxLanguage(key, secure);
            }
            else
            {
                var type = Type.GetType(typeName, true);
                language = (DynamicSyntaxLanguage)Activator.CreateInstance(type, key, secure);
            }

            var lineComment = (string)root.Attribute("LineCommentDelimiter");
            if (lineComment != null)
            {
                language.LineCommentDelimiter = lineComment;
            }
            else
            {
                language.ResetLineCommentDelimiter();
            }

            foreach (var style in Children(root, "Styles", "Style"))
            {
                var colour = (string)style.Attribute("ForeColor");
                language.HighlightingStyles.Add(new HighlightingStyle((string)style.Attribute("Key"),
                    string.IsNullOrEmpty(colour) ? Color.Empty : ColorTranslator.FromHtml(colour))
                {
                    Bold = string.Equals((string)style.Attribute("Bold"), "True", StringComparison.OrdinalIgnoreCase),
                    Italic = string.Equals((string)style.Attribute("Italic"), "True", StringComparison.OrdinalIgnoreCase),
                });
            }

            foreach (var trigger in Children(root, "Triggers", null))
            {
                var languageTrigger = new Trigger((string)trigger.Attribute("Key"), (string)trigger.Attribute("TriggerText"));
                languageTrigger.ValidLexicalStates.AddRange(Children(trigger, "ValidStates", "ValidState").Select(v => (string)v.Attribute("State")));
                language.Triggers.Add(languageTrigger);
            }

            foreach (var child in Children(root, "ChildLanguages", null))
            {
                var childPath = (string)child.Attribute("Path");
                language.ChildLanguages.Add(childPath != null
                    ? Load(XDocument.Load(System.IO.Path.Combine(folder, childPath)).Root, folder)
                    : Load(child, folder));
            }

            var stateElements = Children(root, "States", "State").ToList();
            foreach (var stateElement in stateElements)
            {
                language.LexicalStates.Add(new LexicalState(language, (string)stateElement.Attribute("Key"))
                {
                    DefaultTokenKey = (string)stateElement.Attribute("TokenKey"),
                    DefaultTokenID = (int?)stateElement.Attribute("TokenID") ?? 0,
                    DefaultHighlightingStyle = language.HighlightingStyles[(string)stateElement.Attribute("Style") ?? string.Empty],
                    ChildLanguage = (DynamicSyntaxLanguage)language.ChildLanguages[(string)stateElement.Attribute("ChildLanguage") ?? string.Empty],
                });
            }

            foreach (var stateElement in stateElements)
            {
                var state = language.LexicalStates[(string)stateElement.Attribute("Key")];
                foreach (var scope in Children(stateElement, "Scopes", "Scope"))
                {
                    var lexicalScope = new LexicalScope();
                    foreach (var group in scope.Elements())
                    {
                        if ((string)group.Attribute("Type") == "EndScope")
                        {
                            lexicalScope.EndLexicalPatternGroup = LoadGroup(language, group);
                        }
                        else
                        {
                            lexicalScope.StartLexicalPatternGroup = LoadGroup(language, group);
                        }
                    }

                    state.LexicalScopes.Add(lexicalScope);
                }

                foreach (var group in Children(stateElement, "PatternGroups", null))
                {
                    state.LexicalPatternGroups.Add(LoadGroup(language, group));
                }

                foreach (var child in Children(stateElement, "ChildStates", "ChildState"))
                {
                    state.ChildLexicalStates.Add(language.LexicalStates[(string)child.Attribute("Key")]);
                }
            }

            return language;
        }

        private static LexicalPatternGroup LoadGroup(DynamicSyntaxLanguage language, XElement element)
        {
            var isRegex = element.Name.LocalName == "RegexPatternGroup";
            var group = new LexicalPatternGroup(isRegex, (string)element.Attribute("TokenKey"), (int?)element.Attribute("TokenID") ?? 0,
                language.HighlightingStyles[(string)element.Attribute("Style") ?? string.Empty],
                string.Equals((string)element.Attribute("CaseSensitivity"), "Sensitive", StringComparison.OrdinalIgnoreCase),
                (string)element.Attribute("LookAhead"));
            var value = (string)element.Attribute("PatternValue");
            if (value != null)
            {
                group.AddPattern(value);
            }

            foreach (var patterns in element.Elements().Where(e => e.Name.LocalName == "ExplicitPatterns" || e.Name.LocalName == "RegexPatterns"))
            {
                foreach (var pattern in patterns.Value.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    group.AddPattern(pattern);
                }
            }

            return group;
        }

        private static IEnumerable<XElement> Children(XElement parent, string listName, string itemName)
        {
            return parent.Elements().Where(e => e.Name.LocalName == listName)
                .SelectMany(e => e.Elements())
                .Where(e => itemName == null || e.Name.LocalName == itemName);
        }
    }

    /// <summary>
    /// A dynamic language whose tokens also open and close outlining nodes.
    /// </summary>
    public class DynamicOutliningSyntaxLanguage : DynamicSyntaxLanguage
    {
        public DynamicOutliningSyntaxLanguage()
        {
        }

        public DynamicOutliningSyntaxLanguage(string key, bool secure)
            : base(key, secure)
        {
        }
    }
}
