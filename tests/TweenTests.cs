/*
 * Builds bare objects without a scene and samples two tween-driven components at fixed times:
 * UIExampleCS moving, turning, scaling and tinting a button, and ScreenShake punching a camera.
 * Raise invokes a private static CubeController event through reflection, so the shake can be
 * triggered without a cube.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TweenTests
{
    [Fact]
    public void UIExampleMovesTurnsScalesAndTintsItsButton()
    {
        Fresh.Reset();
        var button = new GameObject("Button", typeof(RectTransform), typeof(Image));
        var rect = button.GetComponent<RectTransform>();
        var demo = new GameObject("Demo").AddComponent<UIExampleCS>();
        demo.button = rect;
        // The samples fall at 1.01, 2.51, 4.01, 4.135 and 5.135 s of game time.
        Host.Run(1.01f);
        Assert.Equal(200f, rect.anchoredPosition.x, 0);
        Assert.Equal(1f, demo.transform.position.y, 2);
        Assert.Equal(Color.green.g, button.GetComponent<Image>().color.g, 2);
        Host.Run(1.5f);
        Assert.Equal(-100f, rect.anchoredPosition.y, 1);
        Assert.Equal(45f, rect.localEulerAngles.z, 0);
        Assert.Equal(1f, rect.localScale.x, 2);
        Host.Run(1.5f);
        Assert.Equal(90f, rect.localEulerAngles.z, 1);
        Assert.Equal(2f, rect.localScale.x, 2);
        Host.Run(0.125f);
        // 0.125 s after reaching 90°, the punch has swung the button back to between 0° and 30°.
        Assert.InRange(rect.localEulerAngles.z, 0f, 30f); // the punch swings back
        Host.Run(1f);
        Assert.Equal(90f, rect.localEulerAngles.z, 1);
        Assert.Equal(0, Host.Errors);
    }

    static void Raise(string evt) =>
        ((CubeController.CubeEvent)typeof(CubeController).GetField(evt, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))();

    [Fact]
    public void ScreenShakePunchesTheCameraAndReturnsIt()
    {
        Fresh.Reset();
        var cam = new GameObject("Camera", typeof(Camera)) { tag = "MainCamera" };
        var shake = cam.AddComponent<ScreenShake>();
        shake.loonShakeAmount = shake.planeShakeAmount = new Vector3(1, 1, 0);
        shake.loonShakeTime = shake.planeShakeTime = 1f;
        // The shake locates the camera tagged MainCamera by itself.
        Assert.Same(cam, shake.mainCamera);
        Raise("e_StunHazardLoon");
        Host.Run(0.1f);
        Vector3 off = cam.transform.localPosition;
        Assert.True(off.x > 0.5f, "the loon stun punches the camera");
        Raise("e_StunHazardPlane");   // a new shake starts from where the camera stands
        Host.Run(1.1f);
        Assert.Equal(Vector3.zero, cam.transform.localPosition);
        // Once the shake is over, no iTween component remains on the camera.
        Assert.Empty(cam.GetComponents<iTween>());
        Assert.Equal(0, Host.Errors);
    }
}
