/*
 * Gives a function name as a static string for shared use.
 */
namespace BO
{
    public static class LORVARA_Function_Name
    {
        public static string Get_Product_Information = "Get_Product_Information";
    }
}
