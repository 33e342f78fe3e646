/*
 * Wraps a query object of one of four kinds and exposes the filter fields those kinds share:
 * maximum count, active status, modified-date range and name filter. Callers can reach these
 * fields without knowing the concrete query interface. Each property switches on the query type
 * given to the constructor, casts the stored object to the matching query interface and walks to
 * its list filter. The type and the object must match for any property to work.
 */
using Interop.QBFC6;
namespace TalmeRia.Qbfc5
{
    internal class ListFilter
    {
        /// <summary>
        /// Query object whose filter fields are returned. It is cast with 'as' according to _type,
        /// so it must implement the query interface that matches that type.
        /// </summary>
        private object _entity;
        /// <summary>
        /// Decides which query interface _entity is cast to in every property.
        /// </summary>
        private EntityQueryType _type;

        /// <summary>
        /// Nothing here checks that ptype matches pentity. On a mismatch the 'as' cast yields null,
        /// and the member access that follows throws NullReferenceException.
        /// </summary>
        public ListFilter(EntityQueryType ptype, object pentity)
        {
            _type = ptype;
            _entity = pentity;
        }

        public IQBIntType MaxReturned
        {
            get
            {
                // Customer and Vendor reach the filter through their own list-query and filter
                // members. Employee and Other share ORListQuery.ListFilter. The same four-way
                // mapping repeats in every property below.
                switch (_type)
                {
                    case EntityQueryType.Customer:
                        return (_entity as ICustomerQuery).ORCustomerListQuery.CustomerListFilter.MaxReturned;
                    case EntityQueryType.Employee:
                        return (_entity as IEmployeeQuery).ORListQuery.ListFilter.MaxReturned;
                    case EntityQueryType.Vendor:
                        return (_entity as IVendorQuery).ORVendorListQuery.VendorListFilter.MaxReturned;
                    case EntityQueryType.Other:
                        return (_entity as IOtherNameQuery).ORListQuery.ListFilter.MaxReturned;
                }
                // Reached for any EntityQueryType other than the four handled, so the caller gets
                // null instead of an exception.
                return null;
            }
        }

        public IQBENActiveStatusType ActiveStatus
        {
            get
            {
                switch (_type)
                {
                    case EntityQueryType.Customer:
                        return (_entity as ICustomerQuery).ORCustomerListQuery.CustomerListFilter.ActiveStatus;
                    case EntityQueryType.Employee:
                        return (_entity as IEmployeeQuery).ORListQuery.ListFilter.ActiveStatus;
                    case EntityQueryType.Vendor:
                        return (_entity as IVendorQuery).ORVendorListQuery.VendorListFilter.ActiveStatus;
                    case EntityQueryType.Other:
                        return (_entity as IOtherNameQuery).ORListQuery.ListFilter.ActiveStatus;
                }
                return null;
            }
        }

        public IQBDateTimeType FromModifiedDate
        {
            get
            {
                switch (_type)
                {
                    case EntityQueryType.Customer:
                        return (_entity as ICustomerQuery).ORCustomerListQuery.CustomerListFilter.FromModifiedDate;
                    case EntityQueryType.Employee:
                        return (_entity as IEmployeeQuery).ORListQuery.ListFilter.FromModifiedDate;
                    case EntityQueryType.Vendor:
                        return (_entity as IVendorQuery).ORVendorListQuery.VendorListFilter.FromModifiedDate;
                    case EntityQueryType.Other:
                        return (_entity as IOtherNameQuery).ORListQuery.ListFilter.FromModifiedDate;
                }
                return null;
            }
        }

        public IQBDateTimeType ToModifiedDate
        {
            get
            {
                switch (_type)
                {
                    case EntityQueryType.Customer:
                        return (_entity as ICustomerQuery).ORCustomerListQuery.CustomerListFilter.ToModifiedDate;
                    case EntityQueryType.Employee:
                        return (_entity as IEmployeeQuery).ORListQuery.ListFilter.ToModifiedDate;
                    case EntityQueryType.Vendor:
                        return (_entity as IVendorQuery).ORVendorListQuery.VendorListFilter.ToModifiedDate;
                    case EntityQueryType.Other:
                        return (_entity as IOtherNameQuery).ORListQuery.ListFilter.ToModifiedDate;
                }
                return null;
            }
        }

        public IORNameFilter ORNameFilter
        {
            get
            {
                switch (_type)
                {
                    case EntityQueryType.Customer:
                        return (_entity as ICustomerQuery).ORCustomerListQuery.CustomerListFilter.ORNameFilter;
                    case EntityQueryType.Employee:
                        return (_entity as IEmployeeQuery).ORListQuery.ListFilter.ORNameFilter;
                    case EntityQueryType.Vendor:
                        return (_entity as IVendorQuery).ORVendorListQuery.VendorListFilter.ORNameFilter;
                    case EntityQueryType.Other:
                        return (_entity as IOtherNameQuery).ORListQuery.ListFilter.ORNameFilter;
                }
                // Same null fallback as the other properties when the query type is not handled.
                return null;
            }
        }
    }
}
