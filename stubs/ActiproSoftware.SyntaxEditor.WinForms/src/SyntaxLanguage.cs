// Stand-in for ActiproSoftware.SyntaxEditor (WinForms): the language base classes, their lexical
// states, triggers, outlining types and the event arguments an editor hands to its language.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace ActiproSoftware.SyntaxEditor
{
    public enum OutliningNodeAction
    {
        None,
        Start,
        End,
    }

    public class OutliningNodeParseData
    {
        public OutliningNodeParseData(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }

    public class OutliningNode
    {
        public OutliningNode(Document document, OutliningNodeParseData parseData, int startOffset)
        {
            Document = document;
            ParseData = parseData;
            StartOffset = startOffset;
        }

        public Document Document { get; }
        public OutliningNodeParseData ParseData { get; }
        public int StartOffset { get; }
        public int EndOffset { get; set; }
        public string CollapsedText { get; set; }
    }

    public class Trigger
    {
        public Trigger(string key, string triggerText)
        {
            Key = key;
            TriggerText = triggerText;
        }

        public string Key { get; }
        public string TriggerText { get; }
        public List<string> ValidLexicalStates { get; } = new List<string>();
    }

    public class TriggerEventArgs : EventArgs
    {
        public TriggerEventArgs(Trigger trigger)
        {
            Trigger = trigger;
        }

        public Trigger Trigger { get; }
    }

    public class KeyTypedEventArgs : EventArgs
    {
        public KeyTypedEventArgs(Keys keyData, char keyChar)
        {
            KeyData = keyData;
            KeyChar = keyChar;
        }

        public Keys KeyData { get; }
        public char KeyChar { get; }
    }

    public class HitTestResult
    {
        public HitTestResult(IToken token, int offset)
        {
            Token = token;
            Offset = offset;
        }

        public IToken Token { get; }
        public int Offset { get; }
    }

    public class EditorViewMouseEventArgs : EventArgs
    {
        public EditorViewMouseEventArgs(HitTestResult hitTestResult)
        {
            HitTestResult = hitTestResult;
        }

        public HitTestResult HitTestResult { get; }
        public string ToolTipText { get; set; }
    }

    public class KeyedCollection<T> : Collection<T>
    {
        private readonly Func<T, string> _key;

        public KeyedCollection(Func<T, string> key)
        {
            _key = key;
        }

        public T this[string key]
        {
            get
            {
                foreach (var item in this)
                {
                    if (string.Equals(_key(item), key, StringComparison.OrdinalIgnoreCase))
                    {
                        return item;
                    }
                }

                return default;
            }
        }
    }

    /// <summary>
    /// A language: its key, and the hooks an editor calls as the user types, hovers or asks for help.
    /// </summary>
    public abstract class SyntaxLanguage
    {
        protected SyntaxLanguage()
            : this("Custom", false)
        {
        }

        protected SyntaxLanguage(string key, bool secure)
        {
            Key = key;
            Secure = secure;
        }

        /// <summary>
        /// Plain text: the whole text is one default token.
        /// </summary>
        public static SyntaxLanguage PlainText { get; } = new PlainTextSyntaxLanguage();

        public string Key { get; set; }
        public bool Secure { get; }
        public string LineCommentDelimiter { get; set; }
        public virtual bool IntelliPromptMemberListSupported => false;
        public virtual bool IntelliPromptParameterInfoSupported => false;
        public virtual bool IntelliPromptQuickInfoSupported => false;

        public virtual void ResetLineCommentDelimiter() => LineCommentDelimiter = null;
        public virtual bool ShouldSerializeLineCommentDelimiter() => LineCommentDelimiter != null;
        public virtual bool ShowIntelliPromptMemberList(SyntaxEditor syntaxEditor) => false;
        public virtual bool ShowIntelliPromptParameterInfo(SyntaxEditor syntaxEditor) => false;
        public virtual bool ShowIntelliPromptQuickInfo(SyntaxEditor syntaxEditor) => false;

        /// <summary>
        /// Cuts the text into tokens.
        /// </summary>
        internal abstract List<IToken> Lex(string text);

        protected virtual void OnSyntaxEditorKeyTyped(SyntaxEditor syntaxEditor, KeyTypedEventArgs e)
        {
        }

        protected virtual void OnSyntaxEditorTriggerActivated(SyntaxEditor syntaxEditor, TriggerEventArgs e)
        {
        }

        protected virtual void OnSyntaxEditorIntelliPromptParameterInfoSelectedIndexChanged(SyntaxEditor syntaxEditor, EventArgs e)
        {
        }

        protected virtual void OnSyntaxEditorIntelliPromptParameterInfoParameterIndexChanged(SyntaxEditor syntaxEditor, EventArgs e)
        {
        }

        protected virtual void OnSyntaxEditorViewMouseHover(SyntaxEditor syntaxEditor, EditorViewMouseEventArgs e)
        {
        }

        internal void RaiseKeyTyped(SyntaxEditor syntaxEditor, KeyTypedEventArgs e) => OnSyntaxEditorKeyTyped(syntaxEditor, e);
        internal void RaiseTriggerActivated(SyntaxEditor syntaxEditor, TriggerEventArgs e) => OnSyntaxEditorTriggerActivated(syntaxEditor, e);
        internal void RaiseParameterInfoSelectedIndexChanged(SyntaxEditor syntaxEditor) => OnSyntaxEditorIntelliPromptParameterInfoSelectedIndexChanged(syntaxEditor, EventArgs.Empty);
        internal void RaiseParameterInfoParameterIndexChanged(SyntaxEditor syntaxEditor) => OnSyntaxEditorIntelliPromptParameterInfoParameterIndexChanged(syntaxEditor, EventArgs.Empty);
        internal void RaiseViewMouseHover(SyntaxEditor syntaxEditor, EditorViewMouseEventArgs e) => OnSyntaxEditorViewMouseHover(syntaxEditor, e);
    }

    internal sealed class PlainTextSyntaxLanguage : SyntaxLanguage
    {
        internal PlainTextSyntaxLanguage()
            : base("PlainText", false)
        {
        }

        internal override List<IToken> Lex(string text) => new List<IToken> { new Token(0, text.Length, "DefaultToken", 0, null, null, this, LexicalParseFlags.None) };
    }

    /// <summary>
    /// A language that may hold child languages.
    /// </summary>
    public abstract class MergableSyntaxLanguage : SyntaxLanguage
    {
        protected MergableSyntaxLanguage()
        {
        }

        protected MergableSyntaxLanguage(string key, bool secure)
            : base(key, secure)
        {
        }

        public KeyedCollection<SyntaxLanguage> ChildLanguages { get; } = new KeyedCollection<SyntaxLanguage>(l => l.Key);

        public virtual void GetTokenOutliningAction(TokenStream tokenStream, ref string outliningKey, ref OutliningNodeAction tokenAction)
        {
        }

        public virtual void SetOutliningNodeCollapsedText(OutliningNode node)
        {
        }
    }
}
