// Stand-in for the Unity engine. The web request reads a local file; its audio clip is decoded with NLayer.
using System;
using System.IO;
using NLayer;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class MonoBehaviour : Object
    {
        // A stand-in item is its own only component.
        public T GetComponent<T>() => this is T component ? component : default;
    }

    public enum AudioType { MPEG }

    public enum AudioDataLoadState { Loaded, Failed }

    public class AudioClip : Object
    {
        public AudioDataLoadState loadState;
    }
}

namespace UnityEngine.Networking
{
    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType) => new(uri);
    }

    public class UnityWebRequest(string uri) : IDisposable
    {
        public enum Result { Success, ConnectionError }

        /// <summary>
        /// Defaults to Success and stays so unless the read fails; Unity's starts at InProgress.
        /// </summary>
        public Result result;
        public string error;
        /// <summary>
        /// Always true here because SendWebRequest reads the file before returning, unlike Unity,
        /// where it stays false until the request completes.
        /// </summary>
        public bool isDone => true;
        internal byte[] data;

        public UnityWebRequest SendWebRequest()
        {
            try
            {
                data = File.ReadAllBytes(uri);
            }
            catch (Exception e)
            {
                result = Result.ConnectionError;
                error = e.Message;
            }
            return this;
        }

        public void Dispose() => data = null;
    }

    public static class DownloadHandlerAudioClip
    {
        public static AudioClip GetContent(UnityWebRequest request)
        {
            var clip = new AudioClip();
            try
            {
                var mpeg = new MpegFile(new MemoryStream(request.data));
                while (mpeg.ReadSamples(new float[4096], 0, 4096) > 0) { }
            }
            catch (InvalidDataException)
            {
                clip.loadState = AudioDataLoadState.Failed;
            }
            return clip;
        }
    }
}
