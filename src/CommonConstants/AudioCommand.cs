/*
 * Names the string keys used for audio settings in command payloads; each constant pairs a
 * code-side name with the key text it sends or matches, and several names differ from their keys,
 * such as MIC_SELF_SILENCE holding "mic-denoiser".
 */
namespace Service.CommonConstants
{
    public static class AudioCommand
    {
        public const string UAC = "uac";
        public const string MIC_HPF_ENABLE = "mic-eq-enable";
        public const string MIC_HPF_TYPE = "mic-eq-type";
        public const string MIC_FACEFOCUS_BEAMFORMING = "mic-soundcap";
        public const string MIC_SELF_SILENCE = "mic-denoiser";
        public const string SPEAKER_EQ_ENABLE = "speaker-eq-enable";
        public const string SPEAKER_EQ_TYPE = "speaker-eq-type";
        public const string SPEAKER_DENOISER = "speaker-denoiser";
        public const string SELF_VOLUME_BALANCER = "auto-speaker-volume";
        public const string ECHO_SUPPRESSION = "echo-suppression";
        public const string ANALOG_AUDIO_ENABLE = "analog-audio-enable";
        public const string ANALOG_AUDIO_TYPE = "analog-audio-type";
    }
}
