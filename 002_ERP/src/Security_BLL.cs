/*
 * Empty class with only a parameterless constructor and no state.
 */
namespace ERP
{
    public class Security_BLL
    {
        public Security_BLL()
        {

        }
    }
}
