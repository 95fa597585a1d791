namespace FFmpeg.AutoGen
{
    /// <summary>
    /// C:/ffmpeg-20170606-c5fa441-win64-shared/ffmpeg-20170606-c5fa441-win64-shared/include/libavdevice/avdevice.h
    /// </summary>
    public enum AVAppToDevMessageType
    {
        /**
         * Dummy message.
         */
        AV_APP_TO_DEV_NONE = 'N'<<24 | 'O'<<16 | 'N'<<8 | 'E',

        /**
         * Window size change message.
         *
         * Message is sent to the device every time the application changes the size
         * of the window device renders to.
         * Message should also be sent right after window is created.
         *
         * data: AVDeviceRect: new window size.
         */
        AV_APP_TO_DEV_WINDOW_SIZE = 'G'<<24 | 'E'<<16 | 'O'<<8 | 'M',

        /**
         * Repaint request message.
         *
         * Message is sent to the device when window has to be repainted.
         *
         * data: AVDeviceRect: area required to be repainted.
         *       NULL: whole area is required to be repainted.
         */
        AV_APP_TO_DEV_WINDOW_REPAINT = 'R'<<24 | 'E'<<16 | 'P'<<8 | 'A',

        /**
         * Request pause/play.
         *
         * Application requests pause/unpause playback.
         * Mostly useful with pipes and network streams.
         *
         * data: NULL.
         */

        AV_APP_TO_DEV_PAUSE        = 'P'<<24 | 'A'<<16 | 'U'<<8 | ' ',
        /// <summary>
        /// Each value packs four characters into an int, the first in the top byte. PLAY is
        /// 'P','L','A','Y'. PAUSE above ends in a space, 0x20.
        /// </summary>
        AV_APP_TO_DEV_PLAY         = 'P'<<24 | 'L'<<16 | 'A'<<8 | 'Y',
        /// <summary>
        /// TOGGLE_PAUSE differs from PAUSE only in its low byte, 'T' instead of a space.
        /// </summary>
        AV_APP_TO_DEV_TOGGLE_PAUSE = 'P'<<24 | 'A'<<16 | 'U'<<8 | 'T',

        /**
         * Volume control message.
         *
         * Set volume level. It may be logarithmic or linear.
         * Can be used for mute by setting it to 0 or -infinity.
         *
         * data: double: new volume with no unit specified.
         */
        AV_APP_TO_DEV_SET_VOLUME = 'S'<<24 | 'V'<<16 | 'O'<<8 | 'L',

        /**
         * Mute control messages.
         *
         * Change mute state. Can be implemented using AV_APP_TO_DEV_SET_VOLUME and
         * AV_APP_TO_DEV_GET_VOLUME, but if the device has mute implemeted separately,
         * then these messages may be used.
         *
         * data: NULL.
         */
        AV_APP_TO_DEV_MUTE        = ' '<<24 | 'M'<<16 | 'U'<<8 | 'T',
        /// <summary>
        /// MUTE above starts with a space, so its top byte is 0x20. UNMUTE and TOGGLE_MUTE share
        /// its low three bytes, 'M','U','T'.
        /// </summary>
        AV_APP_TO_DEV_UNMUTE      = 'U'<<24 | 'M'<<16 | 'U'<<8 | 'T',
        AV_APP_TO_DEV_TOGGLE_MUTE = 'T'<<24 | 'M'<<16 | 'U'<<8 | 'T',

        /**
         * Get volume/mute messages.
         *
         * Force the device to send AV_DEV_TO_APP_VOLUME_CHANGED or
         * AV_DEV_TO_APP_MUTE_STATE_CHANGED command respectively.
         *
         * data: NULL.
         */
        AV_APP_TO_DEV_GET_VOLUME = 'G'<<24 | 'V'<<16 | 'O'<<8 | 'L',
        /// <summary>
        /// Every leading character here is below 0x80, so no value sets the sign bit. GET_MUTE
        /// shares the top byte 'G' with GET_VOLUME and WINDOW_SIZE, so compare whole values.
        /// </summary>
        AV_APP_TO_DEV_GET_MUTE   = 'G'<<24 | 'M'<<16 | 'U'<<8 | 'T',
    }
}
