// Stand-in for the GOLD Parser engine (Parser, Reduction, Token, Rule) and its compiled grammar
// table EventPatternLanguage.cgt, neither of which is here. Written from the callers in
// ConjunctiveEvents: a small parser of the event pattern language that the Rules and Symbols
// enums of EventPatternParser.cs describe, building the same reductions with the same rule
// indices. The table name is kept but no table is read.
//   <EventPattern> ::= <AndExp>
//   <AndExp>       ::= <AndExp> && <RelExp> | <RelExp>
//   <RelExp>       ::= EventTypeLiteral = IntNumber | EventTypeLiteral >= IntNumber | EventTypeLiteral
// An EventTypeLiteral is a name in square brackets, an IntNumber digits; white space is skipped.
using System;
using System.Collections;
using System.Runtime.Serialization;

namespace Cyrarel.Unite.Internal.EventPatternParser
{
	/// <summary>
	/// A lexical or syntax error in an event pattern. Serializable, since it is thrown in the
	/// controller's domain and caught in the test domain.
	/// </summary>
	[Serializable]
	public class EventPatternParseException : Exception
	{
		public EventPatternParseException(string message) : base(message)
		{
		}

		protected EventPatternParseException(SerializationInfo info, StreamingContext ctx) : base(info, ctx)
		{
		}
	}

	/// <summary>
	/// A grammar rule; TableIndex is its index in the Rules enum.
	/// </summary>
	public class Rule
	{
		private int m_TableIndex;

		public Rule(int tableIndex)
		{
			m_TableIndex = tableIndex;
		}

		public int TableIndex
		{
			get { return m_TableIndex; }
		}
	}

	/// <summary>
	/// A terminal, whose Data is its text, or a nonterminal, whose Data is its Reduction.
	/// </summary>
	public class Token
	{
		private int m_Symbol;
		private object m_Data;
		private int m_Position;

		public Token(int symbol, object data, int position)
		{
			m_Symbol = symbol;
			m_Data = data;
			m_Position = position;
		}

		public int Symbol
		{
			get { return m_Symbol; }
		}

		public object Data
		{
			get { return m_Data; }
		}

		public int Position
		{
			get { return m_Position; }
		}
	}

	/// <summary>
	/// The application of a rule to its tokens.
	/// </summary>
	public class Reduction
	{
		private Rule m_ParentRule;
		private ArrayList m_Tokens = new ArrayList();

		internal Reduction(Rules rule, params Token[] tokens)
		{
			m_ParentRule = new Rule((int)rule);
			m_Tokens.AddRange(tokens);
		}

		public Rule ParentRule
		{
			get { return m_ParentRule; }
		}

		public ArrayList Tokens
		{
			get { return m_Tokens; }
		}

		public void Accept(IGoldVisitor visitor)
		{
			visitor.Visit(this);
		}

		/// <summary>
		/// Visits the reductions among the tokens, in order.
		/// </summary>
		public void ChildrenAccept(IGoldVisitor visitor)
		{
			foreach (Token token in m_Tokens)
			{
				Reduction child = token.Data as Reduction;
				if (child != null)
				{
					child.Accept(visitor);
				}
			}
		}
	}

	public class Parser
	{
		private string m_TableName;
		private Reduction m_CurrentReduction;
		private string m_Text;
		private int m_Pos;
		private Token m_Next;

		public Parser(string tableName)
		{
			m_TableName = tableName;
		}

		public Reduction CurrentReduction
		{
			get { return m_CurrentReduction; }
		}

		/// <summary>
		/// Parses a whole pattern into CurrentReduction; throws EventPatternParseException.
		/// </summary>
		public void ParseFromString(string text)
		{
			m_Text = text;
			m_Pos = 0;
			m_CurrentReduction = null;
			ReadToken();
			Reduction andExp = new Reduction(Rules.RULE_ANDEXP, NonTerminal(Symbols.EVENTPATTERN_RELEXP, ParseRelExp()));
			while (m_Next.Symbol == (int)Symbols.EVENTPATTERN_AMPAMP)
			{
				Token ampAmp = Shift();
				andExp = new Reduction(Rules.RULE_ANDEXP_AMPAMP, NonTerminal(Symbols.EVENTPATTERN_ANDEXP, andExp), ampAmp, NonTerminal(Symbols.EVENTPATTERN_RELEXP, ParseRelExp()));
			}
			Expect(Symbols.EVENTPATTERN_EOF, "'&&' or the end of the pattern");
			m_CurrentReduction = new Reduction(Rules.RULE_EVENTPATTERN, NonTerminal(Symbols.EVENTPATTERN_ANDEXP, andExp));
		}

		private Reduction ParseRelExp()
		{
			Token eventType = Expect(Symbols.EVENTPATTERN_EVENTTYPELITERAL, "an event type in square brackets");
			if (m_Next.Symbol == (int)Symbols.EVENTPATTERN_EQ)
			{
				Token eq = Shift();
				return new Reduction(Rules.RULE_RELEXP_EVENTTYPELITERAL_EQ_INTNUMBER, eventType, eq, Expect(Symbols.EVENTPATTERN_INTNUMBER, "a number"));
			}
			if (m_Next.Symbol == (int)Symbols.EVENTPATTERN_GTEQ)
			{
				Token gtEq = Shift();
				return new Reduction(Rules.RULE_RELEXP_EVENTTYPELITERAL_GTEQ_INTNUMBER, eventType, gtEq, Expect(Symbols.EVENTPATTERN_INTNUMBER, "a number"));
			}
			return new Reduction(Rules.RULE_RELEXP_EVENTTYPELITERAL, eventType);
		}

		private Token NonTerminal(Symbols symbol, Reduction reduction)
		{
			return new Token((int)symbol, reduction, -1);
		}

		private Token Shift()
		{
			Token token = m_Next;
			ReadToken();
			return token;
		}

		private Token Expect(Symbols symbol, string expected)
		{
			if (m_Next.Symbol != (int)symbol)
			{
				string found = (m_Next.Symbol == (int)Symbols.EVENTPATTERN_EOF) ? "the end of the pattern" : "'" + m_Next.Data + "'";
				throw new EventPatternParseException("Syntax error in the event pattern '" + m_Text + "' at position " + (m_Next.Position + 1) + ": expected " + expected + ", found " + found + ".");
			}
			return Shift();
		}

		/// <summary>
		/// Reads the next terminal into m_Next.
		/// </summary>
		private void ReadToken()
		{
			while (m_Pos < m_Text.Length && Char.IsWhiteSpace(m_Text[m_Pos]))
			{
				m_Pos++;
			}
			int start = m_Pos;
			Symbols symbol;
			if (m_Pos == m_Text.Length)
			{
				symbol = Symbols.EVENTPATTERN_EOF;
			}
			else if (String.CompareOrdinal(m_Text, m_Pos, "&&", 0, 2) == 0)
			{
				symbol = Symbols.EVENTPATTERN_AMPAMP;
				m_Pos += 2;
			}
			else if (String.CompareOrdinal(m_Text, m_Pos, ">=", 0, 2) == 0)
			{
				symbol = Symbols.EVENTPATTERN_GTEQ;
				m_Pos += 2;
			}
			else if (m_Text[m_Pos] == '=')
			{
				symbol = Symbols.EVENTPATTERN_EQ;
				m_Pos++;
			}
			else if (Char.IsDigit(m_Text[m_Pos]))
			{
				symbol = Symbols.EVENTPATTERN_INTNUMBER;
				while (m_Pos < m_Text.Length && Char.IsDigit(m_Text[m_Pos]))
				{
					m_Pos++;
				}
			}
			else
			{
				int close = (m_Text[m_Pos] == '[') ? m_Text.IndexOfAny(new char[] {'[', ']'}, m_Pos + 1) : -1;
				if (close < m_Pos + 2 || m_Text[close] != ']')
				{
					throw new EventPatternParseException("Lexical error in the event pattern '" + m_Text + "' at position " + (m_Pos + 1) + ": unexpected '" + m_Text.Substring(m_Pos) + "'.");
				}
				symbol = Symbols.EVENTPATTERN_EVENTTYPELITERAL;
				m_Pos = close + 1;
			}
			m_Next = new Token((int)symbol, m_Text.Substring(start, m_Pos - start), start);
		}
	}
}
