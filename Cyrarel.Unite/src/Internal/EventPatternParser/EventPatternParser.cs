/*
 * Holds the visitor contract and the enumerations a table-driven shift-reduce parser engine uses
 * for event patterns: parser actions, table record and entry kinds, parse messages and results,
 * and the numbered grammar rules and symbols. A visitor receives each Reduction through Visit.
 */
using System;

namespace Cyrarel.Unite.Internal.EventPatternParser
{
	#region Visitor interface definition

	public interface IGoldVisitor
	{
		void Visit( Reduction r);
	}

	#endregion

	#region Enumerated types used by the Gold Engine

	internal enum Action
	{
		Shift = 1,
		Reduce = 2,
		Goto = 3,
		Accept = 4,
		Error = 5
	}

	internal enum EntryContent
	{
		Empty = 69,
		Integer = 73,
		String = 83,
		Boolean = 66,
		Byte = 98,
		Multi = 77
	}

	public enum ParseMessage
	{ 
		TokenRead = 0,
		Reduction,
		Accept,
		LexicalError,
		SyntaxError,
		CommentError,
		InternalError
	}

	internal enum ParseResult
	{
		Accept = 301,
		Shift = 302,
		ReduceNormal = 303,
		ReduceEliminated = 304,
		SyntaxError = 305,
		InternalError = 406
	}

	internal enum RecordId
	{
		Parameters = 80,
		TableCounts = 84,
		Initial = 73,
		Symbols = 83,
		CharSets = 67,
		Rules = 82,
		DFAStates = 68,
		LRTables = 76,
		Comment = 33
	}

	internal enum Rules
	{
		/// <summary>
		/// Rule and symbol numbers index the compiled grammar tables, so their values must not
		/// change; going by their names, a pattern is one or more relational expressions joined by
		/// &amp;&amp;, each an event type alone or compared with == or &gt;= to an integer.
		/// </summary>
		RULE_EVENTPATTERN = 0,
		RULE_ANDEXP_AMPAMP = 1,
		RULE_ANDEXP = 2,
		RULE_RELEXP_EVENTTYPELITERAL_EQ_INTNUMBER = 3,
		RULE_RELEXP_EVENTTYPELITERAL_GTEQ_INTNUMBER = 4,
		RULE_RELEXP_EVENTTYPELITERAL = 5
	}

	public enum SymbolType // Type of Symbol record, gets/sets Symbol.ParseSymbolType
	{ 
		NonTerminal = 0,      
		Terminal,        
		Whitespace,       
		End,    
		CommentStart,    
		CommentEnd,     
		CommentLine,    
		Error   
	}

	internal enum Symbols
	{
		EVENTPATTERN_EOF = 0,
		EVENTPATTERN_ERROR = 1,
		EVENTPATTERN_WHITESPACE = 2,
		EVENTPATTERN_AMPAMP = 3,
		EVENTPATTERN_EQ = 4,
		EVENTPATTERN_GTEQ = 5,
		EVENTPATTERN_EVENTTYPELITERAL = 6,
		EVENTPATTERN_INTNUMBER = 7,
		EVENTPATTERN_ANDEXP = 8,
		EVENTPATTERN_EVENTPATTERN = 9,
		EVENTPATTERN_RELEXP = 10
	}

	#endregion
}
