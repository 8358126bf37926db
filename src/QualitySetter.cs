/*
 * Picks a quality level at startup from system RAM: 800 MB or less gets Potato, 801 to 1024 MB
 * gets Low, and anything larger gets Med; Hi is never chosen here. Quality casts the enum straight
 * to Unity's quality index, so the enum order must match the project's quality level list.
 */
using UnityEngine;
using Zenject;

public class QualitySetter : IInitializable {

    public enum EQuality {
        Potato = 0,
        Low,
        Med,
        Hi,

        COUNT
    }

    public static EQuality Quality {
        get {
            return (EQuality)QualitySettings.GetQualityLevel();
        } set {
            // The second argument false tells Unity not to apply expensive changes such as
            // anti-aliasing right away.
            QualitySettings.SetQualityLevel((int)value, false);
        }
    }

    public void Initialize() {
        EQuality defaultQuality = Quality;

        // systemMemorySize is in megabytes. Example: a device reporting 1024 falls into the second
        // branch and gets Low.
        if(SystemInfo.systemMemorySize <= 800) {
            if(defaultQuality != EQuality.Potato) {
                Quality = EQuality.Potato;
            }
        } else if(SystemInfo.systemMemorySize <= 1024) {
            if(defaultQuality != EQuality.Low) {
                Quality = EQuality.Low;
            }
        } else if(defaultQuality != EQuality.Med) {
            Quality = EQuality.Med;
        }
    }
}
