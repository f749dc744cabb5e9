using UnityEngine;

/// <summary>
/// Holds the graphics quality. Setting Quality applies it at once: the engine's quality level of
/// the same index and whether broken cubes throw off spike debris (isSpikesSheets, from High on).
/// Init applies the saved level; GraphicsQualityScreen saves it.
/// </summary>
public class Optimization : MonoBehaviour
{
    public enum QualityGraphicsLevel
    {
        Low,
        Medium,
        High,
        Ultra
    }

    private QualityGraphicsLevel _quality;

    /// <summary>
    /// Whether Cube3D adds spike debris when a spiked cube breaks; set with Quality.
    /// </summary>
    public static bool isSpikesSheets
    {
        get;
        private set;
    }

    public QualityGraphicsLevel Quality
    {
        get { return _quality; }
        set
        {
            _quality = value;
            QualitySettings.SetQualityLevel((int)value, true);
            isSpikesSheets = value >= QualityGraphicsLevel.High;
        }
    }

    public void Init()
    {
        Quality = SimpleSingelton<SaveDataFile>.Instance.Data.Quality;
    }

    /// <summary>
    /// The default level for this device, from its memory (MB) and processor count; a first start
    /// saves it.
    /// </summary>
    public static QualityGraphicsLevel GetQualityLevel()
    {
        int memory = SystemInfo.systemMemorySize;
        int processors = SystemInfo.processorCount;

        if (memory < 1024 || processors < 2)
            return QualityGraphicsLevel.Low;
        if (memory < 2048 || processors < 4)
            return QualityGraphicsLevel.Medium;
        if (memory < 4096)
            return QualityGraphicsLevel.High;
        return QualityGraphicsLevel.Ultra;
    }
}
