/*
 * Walks the axis part of an MDX SELECT statement over the flat list of parent's children, starting
 * at childIndex and moving it forward by ref, with Comment tokens skipped after each step. Each
 * step tests one token by its Type, its ReturnType or its upper-cased text. The first token that
 * fails gets ErrorFlag Error and a message, and Validate returns null; it also returns null,
 * without flagging anything, when the list ends early. Accepted tokens are retyped as Keyword.
 * ValidateAxis consumes an axis name plus the comma or FROM after it, and ValidateProperty
 * consumes one property and its separator; both leave childIndex on the next token to read.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace CYNEZA.Olap.Mdx2
{
    /// <summary>
    /// Checks the axis list: an optional NON EMPTY, a set or member, ON, then an axis named COLUMNS
    /// or 0 optionally followed by ROWS or 1, or ROWS or 1 followed by COLUMNS or 0.
    /// </summary>
    class SelectSyntaxProcessor : SyntaxProcessor
    {
        internal SelectSyntaxProcessor(MdxParser parser) : base(parser){}

        /// <summary>
        /// Returns the processor for the next clause once the axes pass, or null when a token was
        /// flagged or the tokens ran out. On success childIndex is left just past the FROM keyword,
        /// so the next processor resumes there.
        /// </summary>
        internal override SyntaxProcessor Validate(ref string expression, ref MdxToken parent, ref int childIndex)
        {
            // An empty remainder after the previous clause means no axes; return null without
            // flagging a token.
            if (childIndex > parent.Children.Count - 1)
                return null;
            // This skip pattern repeats after every advance below: step past Comment tokens, then
            // test the end again, so the next index read is always inside the list.
            while (childIndex <= parent.Children.Count - 1 && parent.Children[childIndex].Type == MdxToken.TokenType.Comment)
                childIndex++;
            if (childIndex > parent.Children.Count - 1)
                return null;
            {
                string val = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
                // NON must be followed directly by EMPTY, because no comments are skipped between
                // the two words; any other token is flagged.
                if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && val == "NON") // There can be an optional 'NON EMPTY' before the axes.
                {
                    parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
                    childIndex++;
                    if (childIndex > parent.Children.Count - 1)
                        return null;
                    val = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
                    if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && val == "EMPTY")
                    {
                        parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
                        childIndex++;
                    }
                    else
                    {
                        parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
						parent.Children[childIndex].Message = "Unexpected Token.";
                        return null;
                    }
                }
                
                // The axis body must be one token whose ReturnType is Set or Member, so a braced
                // set or a function call must already be a single grouped child.
                if ((parent.Children[childIndex].ReturnType != ReturnType.Set) && (parent.Children[childIndex].ReturnType != ReturnType.Member))
                {
                    parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
                    parent.Children[childIndex].Message = "Unexpected Token.";
                    return null;
                }

                childIndex++;
                if (childIndex > parent.Children.Count - 1)
                    return null;
                while (childIndex <= parent.Children.Count - 1 && parent.Children[childIndex].Type == MdxToken.TokenType.Comment)
                    childIndex++;
                if (childIndex > parent.Children.Count - 1)
                    return null;
                val = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
                // The upper-case comparison lets on or On pass, but only on a Keyword token.
                if (parent.Children[childIndex].Type != MdxToken.TokenType.Keyword || val != "ON")
                {
                    parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
                    parent.Children[childIndex].Message = "Unexpected Token.";
                    return null;
                }
                parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;

                childIndex++;
                if (childIndex > parent.Children.Count - 1)
                    return null;
                while (childIndex <= parent.Children.Count - 1 && parent.Children[childIndex].Type == MdxToken.TokenType.Comment)
                    childIndex++;
                if (childIndex > parent.Children.Count - 1)
                    return null;
                val = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
                // Chooses the axis order. COLUMNS or the number 0 first leads to this branch, ROWS
                // or 1 leads to the reverse branch, and anything else is flagged. The numeric form
                // must be a Number token whose text is exactly 0 or 1, so 00 or 0.0 is refused.
                if ((val == "COLUMNS" && parent.Children[childIndex].Type == MdxToken.TokenType.Keyword) || (val == "0" && parent.Children[childIndex].Type == MdxToken.TokenType.Number))
                {
                    // Passing false lets this first axis be followed by either a comma or FROM.
                    if (!ValidateAxis(ref expression, ref parent, ref childIndex, false))
                    {
                        return null;
                    }
                    // ValidateAxis leaves childIndex past the consumed FROM or comma and any
                    // comments, so this looks back over comments to the token it consumed. For
                    // COLUMNS FROM [Cube], childIndex is on [Cube] and prev on FROM, so a one-axis
                    // query goes straight to the FROM clause. For COLUMNS, followed by a set, prev
                    // is the comma and the second axis is read.
                    int prev = childIndex - 1;
                    while (prev > 0 && parent.Children[prev].Type == MdxToken.TokenType.Comment)
                        prev--;
                    if (parent.Children[prev].Type == MdxToken.TokenType.Keyword && MdxToken.TokenValue(parent.Children[prev], ref expression).ToUpper() == "FROM")
                        return new FromSyntaxProcessor(m_parser);
                    // childIndex now sits on the first token of the second axis, which may again
                    // start with NON EMPTY.
                    val = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
                    if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && val == "NON") // There can be an optional 'NON EMPTY' before the axes.
                    {
                        parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
                        childIndex++;
                        if (childIndex > parent.Children.Count - 1)
                            return null;
                        val = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
                        if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && val == "EMPTY")
                        {
                            parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
                            childIndex++;
                        }
                        else
                        {
                            parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
                            parent.Children[childIndex].Message = "Unexpected Token.";
                            return null;
                        }
                    }
                    
                    if ((parent.Children[childIndex].ReturnType != ReturnType.Set) && (parent.Children[childIndex].ReturnType != ReturnType.Member))
                    {
                        parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
                        parent.Children[childIndex].Message = "Unexpected Token.";
                        return null;
                    }

                    childIndex++;
                    if (childIndex > parent.Children.Count - 1)
                        return null;
                    while (childIndex <= parent.Children.Count - 1 && parent.Children[childIndex].Type == MdxToken.TokenType.Comment)
                        childIndex++;
                    if (childIndex > parent.Children.Count - 1)
                        return null;
                    val = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
                    // DIMENSION PROPERTIES may appear only between a second-axis set and its ON.
                    // Both words arrive as Function tokens, so they are retyped as Keyword and any
                    // error already on them is cleared, leaving only errors raised here.
                    if (parent.Children[childIndex].Type == MdxToken.TokenType.Function && val == "DIMENSION")
                    {
                        parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
                        parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.None;
                        parent.Children[childIndex].Message = "";
                        childIndex++;
                        if (childIndex > parent.Children.Count - 1)
                            return null;
                        while (childIndex <= parent.Children.Count - 1 && parent.Children[childIndex].Type == MdxToken.TokenType.Comment)
                            childIndex++;
                        if (childIndex > parent.Children.Count - 1)
                            return null;
                        val = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
                        if (parent.Children[childIndex].Type == MdxToken.TokenType.Function && val == "PROPERTIES")
                        {
                            parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
                            parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.None;
                            parent.Children[childIndex].Message = "";
                            childIndex++;
                            if (childIndex > parent.Children.Count - 1)
                                return null;
                            while (childIndex <= parent.Children.Count - 1 && parent.Children[childIndex].Type == MdxToken.TokenType.Comment)
                                childIndex++;
                            if (childIndex > parent.Children.Count - 1)
                                return null;
                            // All the work is in ValidateProperty: each call consumes one property
                            // and returns true when a separator follows, so another is read. The
                            // loop stops on the first token after a property that is not a
                            // separator, expected to be ON, or on a non-property, which
                            // ValidateProperty flags.
                            do
                            {
                            } while (ValidateProperty(ref expression, ref parent, ref childIndex));
                            // A property list that runs to the end of the tokens ends validation
                            // without a flag.
                            if (childIndex > parent.Children.Count - 1)
                                return null;
                        }
                    }
                    val = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
                    // Applies both to the plain case and after DIMENSION PROPERTIES; a token
                    // already flagged by ValidateProperty that is not ON gets this message
                    // instead.
                    if (parent.Children[childIndex].Type != MdxToken.TokenType.Keyword || val != "ON")
                    {
                        parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
                        parent.Children[childIndex].Message = "Unexpected Token.";
                        return null;
                    }
                    parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
                    
                    childIndex++;
                    if (childIndex > parent.Children.Count - 1)
                        return null;
                    while (childIndex <= parent.Children.Count - 1 && parent.Children[childIndex].Type == MdxToken.TokenType.Comment)
                        childIndex++;
                    if (childIndex > parent.Children.Count - 1)
                        return null;
                    val = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
                    // The second axis must be the other name, ROWS or 1; repeating COLUMNS or 0 is
                    // flagged.
                    if ((val == "ROWS" && parent.Children[childIndex].Type == MdxToken.TokenType.Keyword) || (val == "1" && parent.Children[childIndex].Type == MdxToken.TokenType.Number))
                    {
                        // true refuses another comma, so only FROM may follow and at most two axes
                        // are read.
                        if (!ValidateAxis(ref expression, ref parent, ref childIndex, true))
                        {
                            return null;
                        }
                    }
                    else
                    {
                        parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
                        parent.Children[childIndex].Message = "Unexpected Token.";
                        return null;
                    }
                }
                else if (((val == "ROWS" && parent.Children[childIndex].Type == MdxToken.TokenType.Keyword) || 
                         (val == "1" && parent.Children[childIndex].Type == MdxToken.TokenType.Number)))
                {
                    // Reverse order: ROWS or 1 first, then COLUMNS or 0. Here ROWS is matched as a
                    // Keyword token, as in the first branch.
                    if (!ValidateAxis(ref expression, ref parent, ref childIndex, false))
                    {
                        return null;
                    }
                    // From here the steps mirror the second-axis half of the first branch, with
                    // COLUMNS or 0 expected as the last axis name.
                    val = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
                    if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && val == "NON") // There can be an optional 'NON EMPTY' before the axes.
                    {
                        parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
                        childIndex++;
                        if (childIndex > parent.Children.Count - 1)
                            return null;
                        val = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
                        if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword && val == "EMPTY")
                        {
                            parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
                            childIndex++;
                        }
                        else
                        {
                            parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
                            parent.Children[childIndex].Message = "Unexpected Token.";
                            return null;
                        }
                    }

                    // The same single-token Set or Member rule as for the first axis.
                    if ((parent.Children[childIndex].ReturnType != ReturnType.Set) && (parent.Children[childIndex].ReturnType != ReturnType.Member))
                    {                    
                        parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
						parent.Children[childIndex].Message = "Unexpected Token.";
                        return null;
                    }
                    
                    childIndex++;
                    if (childIndex > parent.Children.Count - 1)
                        return null;
                    while (childIndex <= parent.Children.Count - 1 && parent.Children[childIndex].Type == MdxToken.TokenType.Comment)
                        childIndex++;
                    if (childIndex > parent.Children.Count - 1)
                        return null;
                    val = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
                    // DIMENSION PROPERTIES is accepted here too, because this set belongs to the
                    // second axis.
                    if (parent.Children[childIndex].Type == MdxToken.TokenType.Function && val == "DIMENSION")
                    {
                        parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
                        parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.None;
                        parent.Children[childIndex].Message = "";
                        childIndex++;
                        if (childIndex > parent.Children.Count - 1)
                            return null;
                        while (childIndex <= parent.Children.Count - 1 && parent.Children[childIndex].Type == MdxToken.TokenType.Comment)
                            childIndex++;
                        if (childIndex > parent.Children.Count - 1)
                            return null;
                        val = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
                        if (parent.Children[childIndex].Type == MdxToken.TokenType.Function && val == "PROPERTIES")
                        {
                            parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
                            parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.None;
                            parent.Children[childIndex].Message = "";
                            childIndex++;
                            if (childIndex > parent.Children.Count - 1)
                                return null;
                            while (childIndex <= parent.Children.Count - 1 && parent.Children[childIndex].Type == MdxToken.TokenType.Comment)
                                childIndex++;
                            if (childIndex > parent.Children.Count - 1)
                                return null;
                            // The same property loop: it stops on the first non-separator after a
                            // property, or flags a non-property.
                            do
                            {
                            } while (ValidateProperty(ref expression, ref parent, ref childIndex));
                            if (childIndex > parent.Children.Count - 1)
                                return null;
                        }
                    }
                    val = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
                    if (parent.Children[childIndex].Type != MdxToken.TokenType.Keyword || val != "ON")
                    {
                        parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
						parent.Children[childIndex].Message = "Unexpected Token.";
                        return null;
                    }
                    parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
                    
                    childIndex++;
                    if (childIndex > parent.Children.Count - 1)
                        return null;
                    while (childIndex <= parent.Children.Count - 1 && parent.Children[childIndex].Type == MdxToken.TokenType.Comment)
                        childIndex++;
                    if (childIndex > parent.Children.Count - 1)
                        return null;
                    val = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();
                    // Must be COLUMNS or 0 to complete the pair; ROWS again is flagged.
                    if ((val == "COLUMNS" && parent.Children[childIndex].Type == MdxToken.TokenType.Keyword) || (val == "0" && parent.Children[childIndex].Type == MdxToken.TokenType.Number))
                    {
                        // true allows only FROM after this axis.
                        if (!ValidateAxis(ref expression, ref parent, ref childIndex, true))
                        {
                            return null;
                        }
                    }
                    else
                    {
                        parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
						parent.Children[childIndex].Message = "Unexpected Token.";
                        return null;
                    }
                }
                else
                {
                    parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
					parent.Children[childIndex].Message = "Unexpected Token.";
                    return null;
                }
            }
            // Reached only after a ValidateAxis call with secondAxis true has returned true, which
            // it does only after consuming FROM.
            return new FromSyntaxProcessor(m_parser);
        }

        /// <summary>
        /// Consumes one member property and, when a Separator follows, that separator too,
        /// returning true so the caller reads another property. For p1, p2 ON, the first call reads
        /// p1 and the comma and returns true with childIndex on p2. The next call reads p2, finds
        /// ON and returns false with childIndex on ON. Any Separator token counts, not only a
        /// comma.
        /// </summary>
        private bool ValidateProperty(ref string expression, ref MdxToken parent, ref int childIndex)
        {
            // Only ReturnType decides what counts as a property; a non-property is flagged and
            // childIndex stays on it.
            if (parent.Children[childIndex].ReturnType != ReturnType.Property)
            {
                parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
				parent.Children[childIndex].Message = "Expecting: <Member Property>";
                return false;                    
            }
            
            childIndex++;
            // Running out of tokens returns false without a flag, and the caller then stops with
            // null.
            if (childIndex > parent.Children.Count - 1)
                return false;
            while (childIndex <= parent.Children.Count - 1 && parent.Children[childIndex].Type == MdxToken.TokenType.Comment)
                childIndex++;
            
            if (childIndex > parent.Children.Count - 1)
                return false;
            if (parent.Children[childIndex].Type == MdxToken.TokenType.Separator)
            {
                childIndex++;
                if (childIndex > parent.Children.Count - 1)
                    return false;
                while (childIndex <= parent.Children.Count - 1 && parent.Children[childIndex].Type == MdxToken.TokenType.Comment)
                    childIndex++;
                if (childIndex > parent.Children.Count - 1)
                    return false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Consumes the axis name at childIndex and the comma or FROM after it, then skips comments
        /// so childIndex rests on the next token to check. The axis name is retyped as Keyword, so
        /// a 0 or 1 Number token becomes a Keyword but keeps its ReturnType, because SetReturnType
        /// has no case for Keyword. secondAxis true refuses the comma, which limits the list to two
        /// axes.
        /// </summary>
        private bool ValidateAxis(ref string expression, ref MdxToken parent, ref int childIndex, bool secondAxis)
        {
            parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
            childIndex++;
            if (childIndex > parent.Children.Count - 1)
                return false;
            while (childIndex <= parent.Children.Count - 1 && parent.Children[childIndex].Type == MdxToken.TokenType.Comment)
                childIndex++;
            if (childIndex > parent.Children.Count - 1)
                return false;
            string val = MdxToken.TokenValue(parent.Children[childIndex], ref expression).ToUpper();

            // A comma counts only as a Separator token whose text is exactly a comma.
            if (parent.Children[childIndex].Type == MdxToken.TokenType.Separator
                && val == ","
                && !secondAxis)
            {
                childIndex++;
                if (childIndex > parent.Children.Count - 1)
                    return false;
                while (childIndex <= parent.Children.Count - 1 && parent.Children[childIndex].Type == MdxToken.TokenType.Comment)
                    childIndex++;
                if (childIndex > parent.Children.Count - 1)
                    return false;
                return true;
            }
            else if (parent.Children[childIndex].Type == MdxToken.TokenType.Keyword
                && val == "FROM")
            {
                // FROM ends the axis list for either axis; childIndex is left on the token after
                // FROM, where the FROM clause check resumes.
                parent.Children[childIndex].Type = MdxToken.TokenType.Keyword;
                childIndex++;
                if (childIndex > parent.Children.Count - 1)
                    return false;
                while (childIndex <= parent.Children.Count - 1 && parent.Children[childIndex].Type == MdxToken.TokenType.Comment)
                    childIndex++;
                if (childIndex > parent.Children.Count - 1)
                    return false;
                return true;
            }
            
            // Any other token is flagged with what this axis position allows: FROM alone for the
            // second axis, a comma or FROM for the first.
            if (childIndex < parent.Children.Count)
            {
                parent.Children[childIndex].ErrorFlag = MdxToken.ErrorType.Error;
                if (secondAxis)
                    parent.Children[childIndex].Message = "Expecting: <FROM>";
                else
                    parent.Children[childIndex].Message = "Expecting: <,>|<FROM>";
            }
            return false;
        }
    }
}
