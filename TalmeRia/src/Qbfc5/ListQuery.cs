using Interop.QBFC6;

namespace TalmeRia.Qbfc5
{
    /// <summary>
    /// The list part of a name-list query: either its ListIDs or its filter. Customer and vendor
    /// queries have their own OR types, employee and other-name queries the generic one.
    /// </summary>
    internal class ListQuery
    {
        private object _entity;
        private EntityQueryType _type;

        public ListFilter listFilter;

        public ListQuery(EntityQueryType type, object entity)
        {
            _type = type;
            _entity = entity;
            listFilter = new ListFilter(type, entity);
        }

        public IBSTRList ListIDList
        {
            get
            {
                switch (_type)
                {
                    case EntityQueryType.Customer: return (_entity as ICustomerQuery).ORCustomerListQuery.ListIDList;
                    case EntityQueryType.Employee: return (_entity as IEmployeeQuery).ORListQuery.ListIDList;
                    case EntityQueryType.Vendor: return (_entity as IVendorQuery).ORVendorListQuery.ListIDList;
                    case EntityQueryType.Other: return (_entity as IOtherNameQuery).ORListQuery.ListIDList;
                    default: return null;
                }
            }
        }
    }
}
