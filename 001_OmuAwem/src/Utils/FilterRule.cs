/*
 * Carries what a filter rule can supply: a fixed predicate, a predicate factory, a factory from
 * the submitted value, a data loader and a SelfQuery flag; FilterPrm carries a string array.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Omu.AwesomeMvc;

namespace Omu.Awem.Utils
{    
    public class FilterRule<T>
    {
        public Expression<Func<T,bool>> Query { get; set; }
        public Func<Expression<Func<T, bool>>> QueryFunc { get; set; }
        public Func<object, Expression<Func<T, bool>>> QueryValFunc { get; set; }
        public Func<IQueryable<T>, Task<object>> GetData { get; set; }
        public bool SelfQuery { get; set; }
    }

    public class FilterPrm
    {
        public string[] Forder { get; set; }
    }
}
