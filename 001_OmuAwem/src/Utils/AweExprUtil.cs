/*
 * Builds LINQ predicates that test string properties of a model against a search value, either
 * with string.Contains or with IndexOf using invariant, case-insensitive comparison. A property is
 * chosen either by a dotted path resolved against TModel by reflection, or by lambdas whose bodies
 * must be plain member accesses. Several conditions are merged with the Or/And extensions, which
 * rebind them to one shared parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Omu.Awem.Utils
{
    public static class AweExprUtil
    {
        /// <summary>
        /// Resolves the path one segment at a time on the type of the previous segment, so
        /// "Address.City" yields p.Address.City. A segment that is not a public property makes
        /// GetProperty return null, and reading PropertyType then throws.
        /// </summary>
        internal static MemberExpression GetBindMemberExpression<TModel>(ParameterExpression itmParam, string bind)
        {
            MemberExpression prop = null;
            if (bind.Contains("."))
            {
                
                var segments = bind.Split('.');
                var type = typeof (TModel);
                for (var i = 0; i < segments.Length; i++)
                {
                    var property = type.GetProperty(segments[i]);
                    type = property.PropertyType;
                    if (prop != null) prop = Expression.MakeMemberAccess(prop, property);
                    else prop = Expression.MakeMemberAccess(itmParam, property);

                }
            }
            else  prop = Expression.Property(itmParam, typeof (TModel).GetProperty(bind));
            return prop;
        }
        /// <summary>
        /// Yields x =&gt; x.bind.Contains(val), which compares with string.Contains(string) and is
        /// therefore case-sensitive.
        /// </summary>
        public static Expression<Func<TModel, bool>> ContainsExpr<TModel>(string val, string bind)
        {
            var p = Expression.Parameter(typeof(TModel));
            MemberExpression prop = GetBindMemberExpression<TModel>(p, bind);
            return MakeContains<TModel>(new[]{p}, Expression.Constant(val, typeof(string)), prop);
        }

        /// <summary>
        /// One Contains test per property, joined by Or; an empty array returns null. A lambda body
        /// that is not a member access, such as x =&gt; x.Name.Trim(), throws InvalidCastException.
        /// </summary>
        public static Expression<Func<TModel, bool>> ContainsExpr<TModel>(string val, Expression<Func<TModel, string>>[] propExprs)
        {
            Expression<Func<TModel, bool>> result = null;
            foreach (var propExpr in propExprs)
            {
                var prop = (MemberExpression)propExpr.Body;
                var condition = MakeContains<TModel>(propExpr.Parameters, Expression.Constant(val, typeof(string)), prop);
                if (result == null) result = condition;
                else result = result.Or(condition);
            }
            return result;
        }

        /// <summary>
        /// All keywords are tested on the same property and joined by And, so ["a", "b"] requires
        /// both; no keywords returns null.
        /// </summary>
        public static Expression<Func<TModel, bool>> ContainsWordsAndExpr<TModel>(string[] keywords, Expression<Func<TModel, string>> propExpr)
        {
            Expression<Func<TModel, bool>> result = null;
            foreach (var k in keywords)
            {
 
                var prop = (MemberExpression)propExpr.Body;
                var condition = MakeContains<TModel>(propExpr.Parameters, Expression.Constant(k, typeof(string)), prop);
                if (result == null) result = condition;
                else result = result.And(condition);
            }
            return result;
        }


        /// <summary>
        /// Case-insensitive counterpart of the Or version; val is cast to string, so any non-string
        /// value throws InvalidCastException.
        /// </summary>
        public static Expression<Func<TModel, bool>> IndexOf<TModel>(object val, Expression<Func<TModel, string>>[] propExprs)
        {
            Expression<Func<TModel, bool>> result = null;
            foreach (var propExpr in propExprs)
            {
                var prop = (MemberExpression)propExpr.Body;
                var condition = MakeIndexOf<TModel>(propExpr.Parameters, Expression.Constant((string)val, typeof(string)), prop);
                if (result == null) result = condition;
                else result = result.Or(condition);
            }
            return result;
        }

        private static Expression<Func<TModel, bool>> MakeContains<TModel>(IEnumerable<ParameterExpression> parameters, Expression argument, MemberExpression prop)
        {
            var method = typeof(string).GetMethod("Contains", new[] { typeof(string), });
            var call = Expression.Call(prop, method, argument);
            // The lambda reuses the given parameters, so it stays bound to the parameter the
            // member expression was built on.
            return Expression.Lambda<Func<TModel, bool>>(call, parameters);
        }

        /// <summary>
        /// Single-path case-insensitive test; val must be a string.
        /// </summary>
        public static Expression<Func<TModel, bool>> IndexOf<TModel>(object val, string bind)
        {
            var p = Expression.Parameter(typeof(TModel));
            var prop = GetBindMemberExpression<TModel>(p, bind);
            return MakeIndexOf<TModel>(new[]{p}, Expression.Constant((string)val, typeof(string)), prop);
        }

        private static Expression<Func<TModel, bool>> MakeIndexOf<TModel>(IEnumerable<ParameterExpression> parameters, Expression argument, MemberExpression prop)
        {
            var method = typeof(string).GetMethod("IndexOf", new[] { typeof(string), typeof(StringComparison), });
            var exprs = new Expression[]
                {
                    argument, Expression.Constant(StringComparison.InvariantCultureIgnoreCase)
                };
            var call = Expression.Call(prop, method, exprs);
            // Comparing with -1 accepts a match at any position, including 0: "Abc".IndexOf("b")
            // is 1, which passes.
            var comparison = Expression.GreaterThan(call, Expression.Constant(-1));
            return Expression.Lambda<Func<TModel, bool>>(comparison, parameters);
        }
    }
}
