// Stand-in for Volo.Abp.Specifications (not served by NuGet). Or comes from Volo.Abp.Core's
// System.Linq.PredicateBuilder, so only And is given here.
using System;
using System.Linq.Expressions;
using Volo.Abp.Modularity;

namespace Volo.Abp.Specifications
{
    public class AbpSpecificationsModule : AbpModule
    {
    }

    public abstract class Specification<T>
    {
        public virtual bool IsSatisfiedBy(T obj) => ToExpression().Compile()(obj);

        public abstract Expression<Func<T, bool>> ToExpression();
    }

    public static class ExpressionFuncExtender
    {
        /// <summary>Both expressions on one parameter, so query providers can translate the result.</summary>
        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> first, Expression<Func<T, bool>> second)
        {
            var parameter = first.Parameters[0];
            var body = new ParameterReplacer(second.Parameters[0], parameter).Visit(second.Body);
            return Expression.Lambda<Func<T, bool>>(Expression.AndAlso(first.Body, body!), parameter);
        }

        private class ParameterReplacer : ExpressionVisitor
        {
            private readonly ParameterExpression _from;
            private readonly ParameterExpression _to;

            public ParameterReplacer(ParameterExpression from, ParameterExpression to)
            {
                _from = from;
                _to = to;
            }

            protected override Expression VisitParameter(ParameterExpression node)
                => node == _from ? _to : base.VisitParameter(node);
        }
    }
}
