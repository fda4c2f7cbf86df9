/*
 * Extension methods on FilterBuilder<T> that register one FilterRule per filtered property, whose
 * QueryValFunc later turns a submitted value into a predicate. String filters choose between
 * case-insensitive IndexOf and Contains according to Settings.StringFilterIgnoreCase. Operator
 * filters read a companion "<prop>Op" string from the builder's Filter object by reflection, once,
 * when the rule is added. A null operator falls back to "=", and the generated predicate compares
 * the model property with the value using that operator.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using Omu.AwesomeMvc;

namespace Omu.Awem.Utils
{
    public static class ColumnFilterUtil
    {
        public static FilterBuilder<T> StringFilter<T>(this FilterBuilder<T> fb, string propName)
        {
            fb.Add(propName, new FilterRule<T>
                {
                    QueryValFunc = StringQuery<T>(propName),
                });

            return fb;
        }

        public static FilterBuilder<T> DateOpFilter<T>(this FilterBuilder<T> fb, string propName)
        {
            // The operator value is captured now, so later changes to the filter object do not
            // affect this rule.
            var opValue = fb.Filter.GetType().GetProperty(propName + "Op").GetValue(fb.Filter) as string;
            fb.Add(propName, new FilterRule<T>
            {
                QueryValFunc = OpQuery<T,DateTime>(propName, (opValue ?? "=")),
            });

            return fb;
        }

        /// <summary>
        /// Same as DateOpFilter for int values; a value boxed as long or string throws
        /// InvalidCastException when the query is built.
        /// </summary>
        public static FilterBuilder<T> NumericOpFilter<T>(this FilterBuilder<T> fb, string propName)
        {
            var propOpName = getOpPropName(propName);
            var opProp = getProperty<T>(propOpName,fb);
            var opValue = opProp.GetValue(fb.Filter) as string;

            fb.Add(propName, new FilterRule<T>
            {
                QueryValFunc = OpQuery<T,int>(propName, (opValue ?? "=")),
            });

            return fb;
        }
 
        private static string getOpPropName(string propName)
        {
            return propName + "Op";
        }

        private static PropertyInfo getProperty<T>(string propName, FilterBuilder<T> fb)
        {
            var prop = fb.Filter.GetType().GetProperty(propName);
            if (prop == null)
                throw new ArgumentNullException(propName, "property " + propName + " not found on the filter model");
            return prop;
        }

        /// <summary>
        /// Both the property and its "Op" companion must exist on the filter model, or getProperty
        /// throws before any rule is added.
        /// </summary>
        public static FilterBuilder<T> OpFilter<T,TModelPropertyType>(this FilterBuilder<T> fb, string propName)
        {
            var prop = getProperty<T>(propName,fb);

            string propOpName = propName + "Op";
            var propOp = getProperty<T>(propOpName,fb);

            var opValue = propOp.GetValue(fb.Filter) as string;

            fb.Add(propName, new FilterRule<T>
            {
                QueryValFunc = val => OpQueryExpression<T,TModelPropertyType>(val,propName,opValue ?? "="),
            });

            return fb;
        }

        public static Func<object, Expression<Func<TModel, bool>>> StringQuery<TModel>(string propName)
        {
            // The setting is read when the rule is created, not each time a value is filtered.
            return Settings.StringFilterIgnoreCase
                ? (val) => AweExprUtil.IndexOf<TModel>(val, propName)
                : (val) => AweExprUtil.ContainsExpr<TModel>((string)val, propName);
        }

        public static Func<object, Expression<Func<TModel, bool>>> OpQuery<TModel,TValue>(string propName, string opValue)
        {
            return val => OpQueryExpression<TModel,TValue>(val, propName, opValue);
        }

        /// <summary>
        /// Converts val with Convert.ChangeType, so a string "5" becomes int 5 when tvalue is int.
        /// </summary>
        private static Expression<Func<TModel, bool>> OpQueryExpression<TModel>(object val, string propName,Type tvalue, string opValue = "=")
            {
                var changed = Convert.ChangeType(val, tvalue);

                var p = Expression.Parameter(typeof(TModel));
                MemberExpression field = AweExprUtil.GetBindMemberExpression<TModel>(p, propName);
                // The comparison nodes below need the field type and tvalue to agree, otherwise
                // building them throws.
                var constant = Expression.Constant(changed, tvalue);

                if (opValue == "<")
                    return Expression.Lambda<Func<TModel, bool>>(Expression.LessThan(field, constant), p);

                if (opValue == "<=")
                    return Expression.Lambda<Func<TModel, bool>>(Expression.LessThanOrEqual(field, constant), p);

                if (opValue == ">")
                    return Expression.Lambda<Func<TModel, bool>>(Expression.GreaterThan(field, constant), p);

                if (opValue == ">=")
                    return Expression.Lambda<Func<TModel, bool>>(Expression.GreaterThanOrEqual(field, constant), p);

                if (opValue == "!=")
                    return Expression.Lambda<Func<TModel, bool>>(Expression.NotEqual(field, constant), p);

                if (opValue == "=")
                    return Expression.Lambda<Func<TModel, bool>>(Expression.Equal(field, constant), p);
                
                // Any other operator string, such as "<>", reaches here.
                throw new ArgumentException("uknown filter operator [" + opValue + "]");
            }

        private static Expression<Func<TModel, bool>> OpQueryExpression<TModel,TValue>(object val, string propName, string opValue = "=")
        {
            // An unboxing cast with no conversion: a boxed int passed for TValue long throws
            // InvalidCastException.
            var changed = (TValue)val;

            var p = Expression.Parameter(typeof(TModel));
            MemberExpression field = AweExprUtil.GetBindMemberExpression<TModel>(p, propName);
            var constant = Expression.Constant(changed, typeof(TValue));

            if (opValue == "<")
                return Expression.Lambda<Func<TModel, bool>>(Expression.LessThan(field, constant), p);

            if (opValue == "<=")
                return Expression.Lambda<Func<TModel, bool>>(Expression.LessThanOrEqual(field, constant), p);

            if (opValue == ">")
                return Expression.Lambda<Func<TModel, bool>>(Expression.GreaterThan(field, constant), p);

            if (opValue == ">=")
                return Expression.Lambda<Func<TModel, bool>>(Expression.GreaterThanOrEqual(field, constant), p);

            if (opValue == "!=")
                return Expression.Lambda<Func<TModel, bool>>(Expression.NotEqual(field, constant), p);

            if (opValue == "=")
                return Expression.Lambda<Func<TModel, bool>>(Expression.Equal(field, constant), p);

            throw new ArgumentException("uknown filter operator [" + opValue + "]");
        }
    }
}
