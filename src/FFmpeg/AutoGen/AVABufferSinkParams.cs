using FFmpeg.AutoGen;

namespace FFmpeg.AutoGen
{
    /// <summary>
    /// C:/ffmpeg-20170606-c5fa441-win64-shared/ffmpeg-20170606-c5fa441-win64-shared/include/libavfilter/buffersink.h
    /// </summary>
    public unsafe struct AVABufferSinkParams
    {
        /// <summary>
        /// <para>C:/ffmpeg-20170606-c5fa441-win64-shared/ffmpeg-20170606-c5fa441-win64-shared/include/libavfilter/buffersink.h</para>
        /// </summary>
        public AVSampleFormat* sample_fmts;

        /// <summary>
        /// <para>C:/ffmpeg-20170606-c5fa441-win64-shared/ffmpeg-20170606-c5fa441-win64-shared/include/libavfilter/buffersink.h</para>
        /// </summary>
        public long* channel_layouts;

        /// <summary>
        /// <para>C:/ffmpeg-20170606-c5fa441-win64-shared/ffmpeg-20170606-c5fa441-win64-shared/include/libavfilter/buffersink.h</para>
        /// </summary>
        public int* channel_counts;

        /// <summary>
        /// <para>C:/ffmpeg-20170606-c5fa441-win64-shared/ffmpeg-20170606-c5fa441-win64-shared/include/libavfilter/buffersink.h</para>
        /// </summary>
        public int all_channel_counts;

        /// <summary>
        /// <para>C:/ffmpeg-20170606-c5fa441-win64-shared/ffmpeg-20170606-c5fa441-win64-shared/include/libavfilter/buffersink.h</para>
        /// </summary>
        public int* sample_rates;
    }
}
