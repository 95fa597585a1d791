/*
 * Values run 8 to 11, then 13 to 15; unassigned members count up from the previous one.
 */
namespace FFmpeg.AutoGen
{
    public enum AVActiveFormatDescription
    {
        AV_AFD_SAME = 8,
        AV_AFD_4_3,
        AV_AFD_16_9,
        AV_AFD_14_9,
        AV_AFD_4_3_SP_14_9 = 13,
        AV_AFD_16_9_SP_14_9,
        AV_AFD_SP_4_3,
    }
}
