using Antlr4.Runtime.Misc;
using IParseTreeListener = Antlr4.Runtime.Tree.IParseTreeListener;

/// <summary>
/// This interface defines a complete listener for a parse tree produced by
/// <see cref="EntryParser"/>.
/// </summary>
[System.CodeDom.Compiler.GeneratedCode("ANTLR", "4.11.1")]
[System.CLSCompliant(false)]
public interface IEntryParserListener : IParseTreeListener {
	/// <summary>
	/// Enter a parse tree produced by <see cref="EntryParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterExpr([NotNull] EntryParser.ExprContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="EntryParser.expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitExpr([NotNull] EntryParser.ExprContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="EntryParser.or_expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterOr_expr([NotNull] EntryParser.Or_exprContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="EntryParser.or_expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitOr_expr([NotNull] EntryParser.Or_exprContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="EntryParser.and_expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterAnd_expr([NotNull] EntryParser.And_exprContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="EntryParser.and_expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitAnd_expr([NotNull] EntryParser.And_exprContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="EntryParser.rel_expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterRel_expr([NotNull] EntryParser.Rel_exprContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="EntryParser.rel_expr"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitRel_expr([NotNull] EntryParser.Rel_exprContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="EntryParser.term"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterTerm([NotNull] EntryParser.TermContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="EntryParser.term"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitTerm([NotNull] EntryParser.TermContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="EntryParser.factor"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterFactor([NotNull] EntryParser.FactorContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="EntryParser.factor"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitFactor([NotNull] EntryParser.FactorContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="EntryParser.value"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterValue([NotNull] EntryParser.ValueContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="EntryParser.value"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitValue([NotNull] EntryParser.ValueContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="EntryParser.func_call"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterFunc_call([NotNull] EntryParser.Func_callContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="EntryParser.func_call"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitFunc_call([NotNull] EntryParser.Func_callContext context);
	/// <summary>
	/// Enter a parse tree produced by <see cref="EntryParser.kv_pair"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void EnterKv_pair([NotNull] EntryParser.Kv_pairContext context);
	/// <summary>
	/// Exit a parse tree produced by <see cref="EntryParser.kv_pair"/>.
	/// </summary>
	/// <param name="context">The parse tree.</param>
	void ExitKv_pair([NotNull] EntryParser.Kv_pairContext context);
}
