/*
 * Combines two predicate lambdas into one by rewriting each body so its own parameter is replaced
 * with a fresh shared one. Without this rebinding, the result would refer to parameters it does
 * not declare, and compiling or translating it would fail. Or and And build Expression.Or and
 * Expression.And, which on booleans evaluate both sides rather than short-circuiting.
 */
using System;
using System.Linq.Expressions;
namespace Omu.Awem.Utils
{
    internal static class Extensions
    {
        public static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> expr1, 
                                               Expression<Func<T, bool>> expr2)
        {
            var parameter = Expression.Parameter(typeof(T));
            // Only the first parameter is replaced, so both inputs are single-parameter lambdas.
            var leftVisitor = new ReplaceExpressionVisitor(expr1.Parameters[0], parameter);
            var left = leftVisitor.Visit(expr1.Body);

            var rightVisitor = new ReplaceExpressionVisitor(expr2.Parameters[0], parameter);
            var right = rightVisitor.Visit(expr2.Body);

            return Expression.Lambda<Func<T, bool>>(
                Expression.Or(left, right), parameter);
        }

        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> expr1,
                                        Expression<Func<T, bool>> expr2)
        {
            var parameter = Expression.Parameter(typeof(T));

            var leftVisitor = new ReplaceExpressionVisitor(expr1.Parameters[0], parameter);
            var left = leftVisitor.Visit(expr1.Body);

            var rightVisitor = new ReplaceExpressionVisitor(expr2.Parameters[0], parameter);
            var right = rightVisitor.Visit(expr2.Body);

            return Expression.Lambda<Func<T, bool>>(
                Expression.And(left, right), parameter);
        }
    }
    
    internal class ReplaceExpressionVisitor : ExpressionVisitor
    {
        private readonly Expression _oldValue;
        private readonly Expression _newValue;

        public ReplaceExpressionVisitor(Expression oldValue, Expression newValue)
        {
            _oldValue = oldValue;
            _newValue = newValue;
        }

        /// <summary>
        /// Matches by reference, replacing every occurrence of that exact parameter node and
        /// leaving other nodes to the base visitor.
        /// </summary>
        public override Expression Visit(Expression node)
        {
            if (node == _oldValue)
                return _newValue;
            return base.Visit(node);
        }
    }
}
