/*
 * Looks up assets by folder and file id, lets a single asset be swapped for another and unswapped,
 * and pushes or pops SpriterCharacterMap values, the current one exposed through CharacterMap.
 */
using System.Collections.Generic;

namespace SpriterDotNet
{
    public interface IAssetProvider<T>
    {
        SpriterCharacterMap CharacterMap { get; }

        T Get(int folderId, int fileId);
        KeyValuePair<int, int> GetMapping(int folderId, int fileId);

        void Set(int folderId, int fileId, T asset);

        void Swap(T original, T replacement);
        void Unswap(T original);

        void PushCharMap(SpriterCharacterMap charMap);
        void PopCharMap();
    }
}
