/*
 * Holds one node of a parse tree over an MDX expression string: each token keeps inclusive start
 * and end offsets into that string, a type, a return type derived from that type, an error flag
 * with a message, an optional alias, and its parent and child tokens. Tokens never store their
 * text, so TokenValue and PrintToken need the same expression string the offsets were taken from.
 * Setting Type recomputes the return type for a few types. AddChild and AddFirstChild keep Parent
 * in step with the child list, and CollapseChildren later drops children that have since been
 * given another parent.
 */
using System;
using System.Collections.Generic;

namespace CYNEZA.Olap.Mdx2
{
    /// <summary>
    /// An <see cref="MdxToken"/> is a segment of an <i>MDX</i> expression.
    /// Tokens are build in a recursive structure, so that complex terms are split into
    /// inner tokens. One token is represented by its start and end position within the
    /// expression.
    /// </summary> 
    internal class MdxToken
    {
        /// <summary>
        /// Syntax processors set Error on the offending token together with a Message; None is the
        /// default for every new token.
        /// </summary>
        internal enum ErrorType : short
        {
            Error,
            None,
            Warning
        }

        /// <summary>
        /// ValueExpression and BracketedString share the underlying values of Number and
        /// MdxExpression, so comparisons and switch cases treat each pair as the same type.
        /// </summary>
        internal enum TokenType : short
        {
            Comment,
            CompOp,
            Dot,
            Expression,
            Function,
            Keyword,
            LogicOp,
            MathOp,
            MdxExpression,
            Number,
            RootToken,
            QuotedString,
            Separator,
            SingleQuote,
            Unknown,
            UnquotedString,
            Value,
            /// <summary>A [ name with no closing bracket.</summary>
            UnbracketedString,
            /// <summary>A character no rule reads, taken alone so tokenizing moves on.</summary>
            TokenError,
            Whitespace,
            Unparsed,
            /// <summary>A number literal; the tokenizer's name for Number.</summary>
            ValueExpression = Number,
            /// <summary>A closed [..] or &amp;[..] name; the tokenizer's name for MdxExpression.</summary>
            BracketedString = MdxExpression
        }
        /// <summary>
        /// Created lazily by AddChild or AddFirstChild, so it stays null on a leaf token.
        /// </summary>
        private List<MdxToken> m_children;
        /// <summary>
        /// Stays Uninitialized until the type-taking constructor, the Type setter or the ReturnType
        /// setter changes it.
        /// </summary>
        private ReturnType m_returnType = ReturnType.Uninitialized;
        private MdxToken m_parent;
        /// <summary>
        /// Leaves the type Unknown and skips SetReturnType, so ReturnType stays Uninitialized.
        /// </summary>
        internal MdxToken(int tokenStart, int tokenEnd) 
        {
            m_tokenStart = tokenStart;
            m_tokenEnd = tokenEnd;
        }

        /// <summary>
        /// Offsets are inclusive at both ends; -1 marks an unplaced token, though both constructors
        /// overwrite it.
        /// </summary>
        private int m_tokenStart = -1;
        private int m_tokenEnd = -1;
        private ErrorType m_errorFlag = ErrorType.None;
        private TokenType m_tokenType = TokenType.Unknown;

        string m_message;
        /// <summary>
        /// Derives ReturnType from the type at once; a type that SetReturnType does not list keeps
        /// Uninitialized.
        /// </summary>
        internal MdxToken(int tokenStart, int tokenEnd, TokenType type)
        {
            m_tokenStart = tokenStart;
            m_tokenEnd = tokenEnd;
            m_tokenType = type;
            this.SetReturnType();
        }

        /// <summary>
        /// When set, TokenValue returns this text instead of the slice of the expression.
        /// </summary>
        string m_alias;
        internal string Alias
        {
            get
            {
                return m_alias;
            }
            set
            {
                m_alias = value;
            }
        }

        internal ReturnType ReturnType
        {
            get
            {
                return m_returnType;
            }
            set
            {
                m_returnType = value;
            }
        }

        FunctionSpecification m_functionSpecification;
        internal FunctionSpecification FunctionSpecification
        {
            get
            {
                return m_functionSpecification;
            }
            set
            {
                // A non-null specification forces the type to Function directly, bypassing the
                // Type setter, so ReturnType is not recomputed; null leaves the type unchanged.
                m_functionSpecification = value;
                if (value != null)
                    m_tokenType = TokenType.Function;
            }
        }

        /// <summary>
        /// Returns the alias if one is set, otherwise the inclusive slice TokenStart..TokenEnd.
        /// When TokenEnd lies past the last character, the slice stops one short: for the text ON
        /// (length 2) and a token 0..2, 3 &gt; 2, so Substring(0, 2) gives ON. A null token yields
        /// the word null, and any exception, such as an out-of-range start, yields an empty string.
        /// </summary>
        internal static string TokenValue(MdxToken token, ref string expression)
        {
            try
            {
                if (token == null)
                    return "null";
                if (token.Alias != null)
                    return token.Alias;
                if (token.TokenEnd + 1 > expression.Length)
                    return expression.Substring(token.TokenStart, token.TokenEnd - token.TokenStart);
                return expression.Substring(token.TokenStart, token.TokenEnd - token.TokenStart + 1);
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Rebuilds the child list, keeping in order only the children whose Parent is still this
        /// token. AddChild on another token changes a child's Parent but leaves it in this list, so
        /// this drops such moved tokens. The child list must already exist, and only AddChild or
        /// AddFirstChild create it.
        /// </summary>
        internal void CollapseChildren()
        {
            List<MdxToken> arTokens = new List<MdxToken>();
            for (int i = 0; i < m_children.Count; i++ )
            {
                if (m_children[i].Parent != null && m_children[i].Parent.Equals(this))
                {
                    arTokens.Add(m_children[i]);
                }
            }
            this.m_children.Clear();
            this.m_children = arTokens;
        }

        /// <summary>
        /// Appends a depth-first dump of the tree to retval, one line per token, indented by level
        /// spaces, with newlines in values written as \n. Unlike TokenValue, it ignores Alias and
        /// takes the inclusive slice without the end clamp.
        /// </summary>
        internal static void PrintToken(MdxToken token, ref string expression, int level, ref string retval)
        {
            string spaces = "";
            for (int i = 0; i < level; i++)
            {
                spaces += " ";
            }

            if (token == null)
            {
                retval += "null\n";
                return;
            }
            else
            {
                retval += spaces + "TokenType: " + token.Type.ToString() +
                    "; ReturnType: " + token.ReturnType.ToString() + 
                    "; Value: '" + expression.Substring(token.TokenStart, token.TokenEnd - token.TokenStart + 1).Replace("\n", "\\n") + "'";
            }
            // The error text is written only for flagged tokens, and such a token needs a non-null
            // Message here.
            if (token.ErrorFlag != ErrorType.None)
            {
                retval += " : " + token.ErrorFlag.ToString() + " : " + token.Message.Replace("\n", "\\n");
            }
            retval += "\n";
            if (token.Children != null)
            {
                for (int i = 0; i < token.Children.Count; i++)
                {
                    MdxToken.PrintToken(token.Children[i], ref expression, level + 1, ref retval);
                }
            }
        }

        internal TokenType Type
        {
            get
            {
                return m_tokenType;
            }
            set
            {
                // Each assignment reruns SetReturnType. A listed type overwrites ReturnType, while
                // any other type keeps the previous value, so a Number token retyped as Keyword
                // still returns Number.
                m_tokenType = value;
                this.SetReturnType();
            }

        }


        /// <summary>
        /// Maps only six token types to a return type; the default branch returns without touching
        /// m_returnType, so an earlier or externally set ReturnType survives.
        /// </summary>
        private void SetReturnType()
        {
            switch (m_tokenType)
            {
                case TokenType.QuotedString:
                    m_returnType = ReturnType.String;
                    return;
                case TokenType.Number:
                    m_returnType = ReturnType.Number;
                    return;
                case TokenType.CompOp:
                    m_returnType = ReturnType.Boolean;
                    return;
                case TokenType.LogicOp:
                    m_returnType = ReturnType.Boolean;
                    return;
                case TokenType.Dot:
                    m_returnType = ReturnType.NA;
                    return;
                case TokenType.Separator:
                    m_returnType = ReturnType.NA;
                    return;
                default:
                    return;
            }

        }

        internal ErrorType ErrorFlag
        {
            get
            {
                return m_errorFlag;
            }
            set
            {
                m_errorFlag = value;
            }
        }

        // convenience property accessors
        internal int TokenStart
        {
            get
            {
                return m_tokenStart;
            }
            set
            {
                m_tokenStart = value;
            }
        }

        internal int TokenEnd
        {
            get
            {
                return m_tokenEnd;
            }
            set
            {
                m_tokenEnd = value;
            }
        }

        internal int TokenLength
        {
            get
            {
                // Inclusive length: start 3 and end 7 give 5 characters.
                return m_tokenEnd - m_tokenStart + 1;
            }
        }

        internal string Message
        {
            get
            {
                return m_message;
            }
            set
            {
                m_message = value;
            }
        }

        // Convenience class methods for managing token children and parents
        internal List<MdxToken> Children
        {
            get
            {
                return m_children;
            }
        }

        internal MdxToken Parent
        {
            get
            {
                return m_parent;
            }
            set
            {
                m_parent = value;
            }
        }

        /// <summary>
        /// Appends the child and points its Parent here; the child is not removed from any earlier
        /// parent's list.
        /// </summary>
        internal void AddChild(MdxToken child)
        {
            if (m_children == null)
                m_children = new List<MdxToken>();

            m_children.Add(child);
            child.Parent = this;
        }

        /// <summary>
        /// Same as AddChild but inserts at index 0, ahead of the existing children.
        /// </summary>
        internal void AddFirstChild(MdxToken child)
        {
            if (m_children == null)
                m_children = new List<MdxToken>();

            m_children.Insert(0, child);
            child.Parent = this;
        }

    }
}
