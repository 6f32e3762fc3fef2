/*
 * Gives the numeric values for leaving and entering Bluetooth pairing mode.
 */
namespace Service.CommonConstants
{
    public static class BtConstants
    {
        public enum Pairing
        {
            BT_EXIT_PAIRING_MODE_VAL = 0, 
            BT_ENTER_PAIRING_MODE_VAL = 1,
        };
    }
}
