/*
 * Gives names to a set of unsigned error codes, held as public static uint fields of one class, so
 * callers can compare a uint result against a name rather than a bare number. The class has no
 * methods, and each field is initialized to the value shown beside it.
 */
namespace TalmeRia.Native {
    /// <summary>
    /// The fields are static but not const, so they are read at run time and cannot serve as case
    /// labels in a switch statement; compare against them with == instead.
    /// </summary>
    class ErrorCodes {


        /// <summary>
        /// Only this field holds zero; the two later fields whose names also contain SUCCESS are
        /// nonzero, so a test against this value alone treats those two codes as failures.
        /// </summary>
        public static uint ERROR_SUCCESS = 0;
        public static uint ERROR_INVALID_DATA = 13;
        public static uint ERROR_INVALID_PARAMETER = 87;
        public static uint ERROR_CALL_NOT_IMPLEMENTED = 120;
        public static uint ERROR_APPHELP_BLOCK = 1259;
        public static uint ERROR_INSTALL_SERVICE_FAILURE = 1601;
        public static uint ERROR_INSTALL_USEREXIT = 1602;
        public static uint ERROR_INSTALL_FAILURE = 1603;
        public static uint ERROR_INSTALL_SUSPEND = 1604;
        public static uint ERROR_UNKNOWN_PRODUCT = 1605;
        public static uint ERROR_UNKNOWN_FEATURE = 1606;
        public static uint ERROR_UNKNOWN_COMPONENT = 1607;
        public static uint ERROR_UNKNOWN_PROPERTY = 1608;
        public static uint ERROR_INVALID_HANDLE_STATE = 1609;
        public static uint ERROR_BAD_CONFIGURATION = 1610;
        public static uint ERROR_INDEX_ABSENT = 1611;
        public static uint ERROR_INSTALL_SOURCE_ABSENT = 1612;
        public static uint ERROR_INSTALL_PACKAGE_VERSION = 1613;
        public static uint ERROR_PRODUCT_UNINSTALLED = 1614;
        public static uint ERROR_BAD_QUERY_SYNTAX = 1615;
        public static uint ERROR_INVALID_FIELD = 1616;
        /// <summary>
        /// No field holds 1617, so the run of values from 1601 to 1651 skips that one number, and a
        /// lookup by value finds no name for it.
        /// </summary>
        public static uint ERROR_INSTALL_ALREADY_RUNNING = 1618;
        public static uint ERROR_INSTALL_PACKAGE_OPEN_FAILED = 1619;
        public static uint ERROR_INSTALL_PACKAGE_INVALID = 1620;
        public static uint ERROR_INSTALL_UI_FAILURE = 1621;
        public static uint ERROR_INSTALL_LOG_FAILURE = 1622;
        public static uint ERROR_INSTALL_LANGUAGE_UNSUPPORTED = 1623;
        public static uint ERROR_INSTALL_TRANSFORM_FAILURE = 1624;
        public static uint ERROR_INSTALL_PACKAGE_REJECTED = 1625;
        public static uint ERROR_FUNCTION_NOT_CALLED = 1626;
        public static uint ERROR_FUNCTION_FAILED = 1627;
        public static uint ERROR_INVALID_TABLE = 1628;
        public static uint ERROR_DATATYPE_MISMATCH = 1629;
        public static uint ERROR_UNSUPPORTED_TYPE = 1630;
        public static uint ERROR_CREATE_FAILED = 1631;
        public static uint ERROR_INSTALL_TEMP_UNWRITABLE = 1632;
        public static uint ERROR_INSTALL_PLATFORM_UNSUPPORTED = 1633;
        public static uint ERROR_INSTALL_NOTUSED = 1634;
        public static uint ERROR_PATCH_PACKAGE_OPEN_FAILED = 1635;
        public static uint ERROR_PATCH_PACKAGE_INVALID = 1636;
        public static uint ERROR_PATCH_PACKAGE_UNSUPPORTED = 1637;
        public static uint ERROR_PRODUCT_VERSION = 1638;
        public static uint ERROR_INVALID_COMMAND_LINE = 1639;
        public static uint ERROR_INSTALL_REMOTE_DISALLOWED = 1640;
        public static uint ERROR_SUCCESS_REBOOT_INITIATED = 1641;
        public static uint ERROR_PATCH_TARGET_NOT_FOUND = 1642;
        public static uint ERROR_PATCH_PACKAGE_REJECTED = 1643;
        public static uint ERROR_INSTALL_TRANSFORM_REJECTED = 1644;
        public static uint ERROR_INSTALL_REMOTE_PROHIBITED = 1645;
        public static uint ERROR_PATCH_REMOVAL_UNSUPPORTED = 1646;
        public static uint ERROR_UNKNOWN_PATCH = 1647;
        public static uint ERROR_PATCH_NO_SEQUENCE = 1648;
        public static uint ERROR_PATCH_REMOVAL_DISALLOWED = 1649;
        public static uint ERROR_INVALID_PATCH_XML = 1650;
        public static uint ERROR_PATCH_MANAGED_ADVERTISED_PRODUCT = 1651;
        /// <summary>
        /// This is the largest value in the class and the only one above 1651, so it sits apart
        /// from the consecutive run before it.
        /// </summary>
        public static uint ERROR_SUCCESS_REBOOT_REQUIRED = 3010;
    }
}
