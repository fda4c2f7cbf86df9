/*
 * Narrows a query with keyed filter rules, in the order given by the filter's Forder list, and
 * collects per-rule data along the way. Callers set Filter and Query, register rules with Add,
 * then call ApplyAsync. ApplyAsync applies each listed rule in turn and stores each rule's GetData
 * result in Data. GetQueryFor replays the same chain up to a named rule. A rule's value comes by
 * reflection from the Filter property whose name equals the rule's key.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Omu.Awem.Utils
{
    public class FilterBuilder<TEntity>
    {
        private readonly IDictionary<string, FilterRule<TEntity>> frules =
            new Dictionary<string, FilterRule<TEntity>>();

        public FilterBuilder<TEntity> Add(string key,FilterRule<TEntity> rule)
        {
            // Dictionary.Add throws if the key is already registered.
            frules.Add(key, rule);
            return this;
        }

        public Dictionary<string, object> Data { get; set; }
        public FilterPrm Filter { get; set; }
        public IQueryable<TEntity> Query { get; set; }

        public object GetGridData()
        {
            return new { data = Data };
        }

        public IQueryable<TEntity> GetQueryFor(string name)
        {
            var f = Filter;
            var query = Query;
            // A null Forder counts as empty, so no rule narrows the query.
            var forder = f.Forder ?? new string[0];

            foreach (var prop in forder)
            {
                if (frules.ContainsKey(prop))
                {
                    var filRule = frules[prop];
                    // Stops before the named rule, so its query holds only earlier rules. A
                    // SelfQuery rule does not stop here and gets the whole chain.
                    if (name == prop && !filRule.SelfQuery)
                        return query;
                    query = incQueryForProp(prop, query) ?? query;
                }
            }
            return query;
        }

        private IQueryable<TEntity> incQueryForProp(string prop, IQueryable<TEntity> query)
        {
            var filter = Filter;
            var tmp = query;
            var filRule = frules[prop];
            if (filRule.Query == null && filRule.QueryFunc == null && filRule.QueryValFunc == null)
                return query;
            // prop must name a public property on Filter's runtime type.
            var val = filter.GetType().GetProperty(prop).GetValue(filter);
            if (val != null)
            {
                // With a non-null value, QueryValFunc wins over QueryFunc, which wins over Query.
                if (filRule.QueryValFunc != null)
                {
                    tmp = query.Where(filRule.QueryValFunc(val));
                }
                else if (filRule.QueryFunc != null)
                {
                    tmp = query.Where(filRule.QueryFunc());
                }
                else if (filRule.Query != null)
                {
                    tmp = query.Where(filRule.Query);
                }
            }
            return tmp;
        }

        public async Task<IQueryable<TEntity>> ApplyAsync()
        {
            var filter = Filter;
            var query = Query;
            var forder = filter.Forder ?? new string[0];

            var data = new Dictionary<string, object>();

            foreach (var prop in forder)
            {
                if (frules.ContainsKey(prop))
                {
                    var filRule = frules[prop];
                    var queryFromCurrentProp = incQueryForProp(prop, query);
                    if (filRule.GetData != null)
                    {
                        // With Forder [a, b] and only b SelfQuery, a's data sees the query before
                        // a, and b's data sees a and b applied.
                        data.Add(prop, await filRule.GetData((filRule.SelfQuery ? queryFromCurrentProp : query)));
                    }
                    query = queryFromCurrentProp ?? query;
                }
            }

            // Rules missing from Forder get data from the fully narrowed query.
            foreach (var prop in frules.Where(o => !forder.Contains(o.Key)))
            {
                var filRule = prop.Value;
                if (filRule.GetData != null)
                {
                    data.Add(prop.Key, await filRule.GetData(query));
                }
            }

            Data = data;

            return query;
        }
    }
}
