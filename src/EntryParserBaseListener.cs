using System;
using Antlr4.Runtime.Misc;
using IErrorNode = Antlr4.Runtime.Tree.IErrorNode;
using ITerminalNode = Antlr4.Runtime.Tree.ITerminalNode;

/// <summary>
/// This class provides an empty implementation of <see cref="IEntryParserListener"/>,
/// which can be extended to create a listener which only needs to handle a subset
/// of the available methods.
/// </summary>
[System.CodeDom.Compiler.GeneratedCode("ANTLR", "4.11.1")]
[System.Diagnostics.DebuggerNonUserCode]
[System.CLSCompliant(false)]
public class EntryParserBaseListener : IEntryParserListener {
	/// <summary>
	/// Enter a parse tree produced by <see cref="EntryParser.expr"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterExpr([NotNull] EntryParser.ExprContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="EntryParser.expr"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitExpr([NotNull] EntryParser.ExprContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="EntryParser.or_expr"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterOr_expr([NotNull] EntryParser.Or_exprContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="EntryParser.or_expr"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitOr_expr([NotNull] EntryParser.Or_exprContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="EntryParser.and_expr"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterAnd_expr([NotNull] EntryParser.And_exprContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="EntryParser.and_expr"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitAnd_expr([NotNull] EntryParser.And_exprContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="EntryParser.rel_expr"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterRel_expr([NotNull] EntryParser.Rel_exprContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="EntryParser.rel_expr"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitRel_expr([NotNull] EntryParser.Rel_exprContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="EntryParser.term"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterTerm([NotNull] EntryParser.TermContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="EntryParser.term"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitTerm([NotNull] EntryParser.TermContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="EntryParser.factor"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterFactor([NotNull] EntryParser.FactorContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="EntryParser.factor"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitFactor([NotNull] EntryParser.FactorContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="EntryParser.value"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterValue([NotNull] EntryParser.ValueContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="EntryParser.value"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitValue([NotNull] EntryParser.ValueContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="EntryParser.func_call"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterFunc_call([NotNull] EntryParser.Func_callContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="EntryParser.func_call"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitFunc_call([NotNull] EntryParser.Func_callContext context) { }
	/// <summary>
	/// Enter a parse tree produced by <see cref="EntryParser.kv_pair"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void EnterKv_pair([NotNull] EntryParser.Kv_pairContext context) { }
	/// <summary>
	/// Exit a parse tree produced by <see cref="EntryParser.kv_pair"/>.
	/// <para>The default implementation does nothing.</para>
	/// </summary>
	/// <param name="context">The parse tree.</param>
	public virtual void ExitKv_pair([NotNull] EntryParser.Kv_pairContext context) { }

	/// <inheritdoc/>
	/// <remarks>The default implementation does nothing.</remarks>
	public virtual void EnterEveryRule([NotNull] Antlr4.Runtime.ParserRuleContext context) { }
	/// <inheritdoc/>
	/// <remarks>The default implementation does nothing.</remarks>
	public virtual void ExitEveryRule([NotNull] Antlr4.Runtime.ParserRuleContext context) { }
	/// <inheritdoc/>
	/// <remarks>The default implementation does nothing.</remarks>
	public virtual void VisitTerminal([NotNull] ITerminalNode node) { }
	/// <inheritdoc/>
	/// <remarks>The default implementation does nothing.</remarks>
	public virtual void VisitErrorNode([NotNull] IErrorNode node) { }
}
