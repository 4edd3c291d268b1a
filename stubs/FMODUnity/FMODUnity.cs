// Stand-in for FMOD's Unity integration, not FMOD's code: no sound is played; a one-shot
// prints the event and the position it would play at.
using System;

namespace FMODUnity
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class EventRefAttribute : Attribute { }

    public static class RuntimeManager
    {
        public static void PlayOneShot(string path, UnityEngine.Vector3 position) => Console.WriteLine($"FMOD one-shot {path} at {position}");
    }
}
