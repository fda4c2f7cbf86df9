using System;
using System.Linq;
using System.Linq.Expressions;

namespace Omu.AwesomeMvc.DynamicQuery
{
    /// <summary>
    /// Orders a query by [bind, direction] pairs, the first with OrderBy and the rest with ThenBy.
    /// A bind is a dotted property path such as "Chef.FirstName" and may list several
    /// comma-separated paths ("Country,City"), each ordered in turn in the pair's direction.
    /// </summary>
    public static class Dlinq
    {
        public static IQueryable<T> OrderBy<T>(IQueryable<T> items, string[][] orders)
        {
            var first = true;
            foreach (var order in orders)
            {
                var desc = string.Equals(order[1], "desc", StringComparison.OrdinalIgnoreCase);
                foreach (var path in order[0].Split(','))
                {
                    var param = Expression.Parameter(typeof(T), "o");
                    var body = path.Split('.').Aggregate((Expression)param, Expression.PropertyOrField);
                    var method = (first ? "OrderBy" : "ThenBy") + (desc ? "Descending" : string.Empty);
                    items = items.Provider.CreateQuery<T>(Expression.Call(typeof(Queryable), method, new[] { typeof(T), body.Type },
                        items.Expression, Expression.Quote(Expression.Lambda(body, param))));
                    first = false;
                }
            }
            return items;
        }
    }
}
