using UnityEngine;
using Xunit;

[Collection("Engine")]
public class SceneLifeTests
{
    [Fact]
    public void SpinTurnsItsObjectAboutZ()
    {
        Host.Reset();
        var go = new GameObject("spinner");
        go.AddComponent<SIS.Spin>().rotationsPerSecond = 0.1f;
        Host.Run(1f);
        Assert.Equal(360f - 36f, go.transform.localEulerAngles.z, 1);
    }
}
