/*
 * Asset holding a loaded Spriter project and its sprite and sound entries keyed by folder and file
 * ID; when enabled with a project set, it runs the Spriter init preprocessor on it.
 */
using SpriterDotNetUnity;
using SpriterDotNet;
using SpriterDotNet.Preprocessors;
using UnityEngine;

namespace SpriterDotNetUnity
{
    public class SpriterData : ScriptableObject
    {
        public Spriter Spriter;
        public SdnFileEntry[] FileEntries;

        private void OnEnable()
        {
            if (Spriter != null)
            {
                new SpriterInitPreprocessor().Preprocess(Spriter);
            }
        }
    }

    [System.Serializable]
    public class SdnFileEntry
    {
        public int FolderId;
        public int FileId;
        public Sprite Sprite;
        public AudioClip Sound;
    }
}
