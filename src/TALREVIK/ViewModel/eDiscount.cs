/*
 * Each named value equals its percentage, for example Dis_25 is 25, and Unknown is 0.
 */
namespace TALREVIK.ViewModel
{
    public enum eDiscount
    {
        Unknown,
        Dis_10 = 10,
        Dis_20 = 20,
        Dis_25 = 25,
        Dis_40 = 40,
        Dis_50 = 50,
        Dis_60 = 60,
        Dis_75 = 75,
        Dis_80 = 80,
        Dis_90 = 90
    }
}
