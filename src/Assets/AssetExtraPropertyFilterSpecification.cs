/*
 * Builds a filter that requires each name/value pair to equal the AssetExtraProperty property of
 * that name. The checks for all pairs are joined with AND, and a null or empty list matches every
 * row.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Text;
using Volo.Abp;
using Volo.Abp.Specifications;

namespace Jalrinix.AssetManagement.Assets
{
    public class AssetExtraPropertyFilterSpecification : Specification<AssetExtraProperty>
    {

        public List<NameValue> Properties { get; set; }

        public AssetExtraPropertyFilterSpecification(List<NameValue> properties) 
        {
            Properties = properties;
        }
        public override Expression<Func<AssetExtraProperty, bool>> ToExpression()
        {
            if (Properties.IsNullOrEmpty())
            {
                return  o => true;
            }

            Expression<Func<AssetExtraProperty, bool>> andExpression = null;
            foreach (var prop in Properties)
            {
                var type = typeof(AssetExtraProperty);
                var parameter = Expression.Parameter(type,"m");
                // The name must be a public property of AssetExtraProperty. For any other name
                // typeProp is null, and the next line throws.
                var typeProp = type.GetProperty(prop.Name);

                var propertyExpression = Expression.Property(parameter, typeProp.Name);
                // The value is read through a closure over prop, not embedded as a constant, and
                // is converted from object to the property's type. The runtime value must
                // therefore cast to that type, for example a boxed Guid for a Guid property. The
                // pair ("Ext1", "red") yields m => m.Ext1 == (string)prop.Value.
                var valueExpression = Expression.Convert(((Expression<Func<object>>)(() => prop.Value)).Body, typeProp.PropertyType);
                var body = Expression.Equal(propertyExpression, valueExpression);
                Expression<Func<AssetExtraProperty, bool>> lambda = Expression.Lambda<Func<AssetExtraProperty, bool>>(body, new List<ParameterExpression> { parameter });
                if (andExpression == null)
                {
                    andExpression = lambda;
                }
                else
                {
                    // Each later pair is ANDed onto the conditions built so far.
                    andExpression = andExpression.And(lambda);
                }
            }
            return andExpression;
        }
    }
}
