/*
 * How the account logs in; the lowercase none is the zero default.
 */
namespace DEFINE
{
    public enum LOGIN_TYPE
    {
        none = 0,
        QUICK,
        FB,
        ACCOUNT,
    };
}
