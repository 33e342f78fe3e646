/*
 * Adds one customer, employee, vendor or other-name query request to a QBFC message set, and
 * presents whichever one was added through a single set of properties. The constructor stores the
 * query type, has AppendQueryRq create the request on the message set, then wraps that same
 * request in a ListQuery. Each property checks the stored type, casts the held request back to its
 * matching interface and reads the member from there. Members a query type lacks come back as
 * null.
 */
using Interop.QBFC6;

namespace TalmeRia.Qbfc5
{
    class EntityQuery
    {
        /// <summary>
        /// Holds the request object returned by the message set's Append call; _type decides which
        /// interface every property casts it back to.
        /// </summary>
        private object _entity;
        private EntityQueryType _type;

        public EntityQuery(EntityQueryType type, IMsgSetRequest request)
        {
            _type = type;

            // This must run before the ListQuery is built, because it is what assigns _entity;
            // reversing the two would hand ListQuery a null request.
            AppendQueryRq(request);
            listQuery = new ListQuery(_type, _entity);
        }

        public IQBENmetaDataType metaData
        {
            get
            {
                switch (_type)
                {
                    case EntityQueryType.Customer: return (_entity as ICustomerQuery).metaData;
                    case EntityQueryType.Employee: return (_entity as IEmployeeQuery).metaData;
                    case EntityQueryType.Vendor: return (_entity as IVendorQuery).metaData;
                    case EntityQueryType.Other: return (_entity as IOtherNameQuery).metaData;
                    default: return null;
                }
            }
        }
        /// <summary>
        /// Only Customer and Vendor queries expose iteration here; Employee and Other fall to the
        /// default and return null, as does iteratorID below, so callers must check before use.
        /// </summary>
        public IQBENiteratorType iterator
        {
            get
            {
                switch (_type)
                {
                    case EntityQueryType.Customer: return (_entity as ICustomerQuery).iterator;
                    case EntityQueryType.Vendor: return (_entity as IVendorQuery).iterator;
                    default: return null;
                }
            }
        }
        public IQBUUIDType iteratorID
        {
            get
            {
                switch (_type)
                {
                    case EntityQueryType.Customer: return (_entity as ICustomerQuery).iteratorID;
                    case EntityQueryType.Vendor: return (_entity as IVendorQuery).iteratorID;
                    default: return null;
                }
            }
        }
        public IBSTRList IncludeRetElementList
        {
            get
            {
                switch (_type)
                {
                    case EntityQueryType.Customer: return (_entity as ICustomerQuery).IncludeRetElementList;
                    case EntityQueryType.Employee: return (_entity as IEmployeeQuery).IncludeRetElementList;
                    case EntityQueryType.Vendor: return (_entity as IVendorQuery).IncludeRetElementList;
                    case EntityQueryType.Other: return (_entity as IOtherNameQuery).IncludeRetElementList;
                    default: return null;
                }
            }
        }
        public IGUIDList OwnerIDList
        {
            get
            {
                switch (_type)
                {
                    case EntityQueryType.Customer: return (_entity as ICustomerQuery).OwnerIDList;
                    case EntityQueryType.Employee: return (_entity as IEmployeeQuery).OwnerIDList;
                    case EntityQueryType.Vendor: return (_entity as IVendorQuery).OwnerIDList;
                    case EntityQueryType.Other: return (_entity as IOtherNameQuery).OwnerIDList;
                    default: return null;
                }
            }
        }

        public ListQuery listQuery;

        /// <summary>
        /// Each call appends a new request to the set and replaces _entity, so the properties then
        /// refer to the latest one; a type outside the four cases appends nothing and leaves
        /// _entity as it was.
        /// </summary>
        public void AppendQueryRq(IMsgSetRequest request)
        {
            switch (_type)
            {
                case EntityQueryType.Customer: _entity = request.AppendCustomerQueryRq(); break;
                case EntityQueryType.Employee: _entity = request.AppendEmployeeQueryRq(); break;
                case EntityQueryType.Vendor: _entity = request.AppendVendorQueryRq(); break;
                case EntityQueryType.Other: _entity = request.AppendOtherNameQueryRq(); break;
            }
        }
    }
}
