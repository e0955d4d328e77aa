/*
 * Checks two animation components under the host clock. SIS.Spin turns its object about z at its
 * set rate, and CharacterScript moves and tilts a body part by its configured offset and angle,
 * then returns it to rest. Each test calls Host.Reset first.
 */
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
        // At 0.1 turns a second, 1 s is 36°. The part turns the negative way, which
        // localEulerAngles reports as 360 − 36 = 324.
        Assert.Equal(360f - 36f, go.transform.localEulerAngles.z, 1);
    }

    [Fact]
    public void CharacterScriptWagglesAPartByItsOffsetAndReturnsItToRest()
    {
        Host.Reset();
        var critter = new GameObject("Critter");
        critter.transform.SetParent(new GameObject("Cube").transform);
        var body = new GameObject("Body");
        body.transform.SetParent(critter.transform);
        body.transform.localPosition = new Vector3(0.3f, 0, 0.5f);
        var cs = critter.AddComponent<CharacterScript>();
        cs.noOfBits = 1; cs.bits = new[] { body }; cs.startRots = new Vector3[1]; cs.startPos = new Vector3[1];
        cs.waggleDirs = new[] { CharacterScript.WaggleDir.z }; cs.moveDirs = new[] { CharacterScript.MoveDir.y };
        cs.moveAmounts = new[] { 15 }; cs.moveByAmounts = new[] { 0.2f };
        // A frame runs before AnimateBody so the component has started.
        Host.Frame(1 / 60f);
        cs.AnimateBody();
        Host.Run(1.4f);
        Assert.True(Vector3.Distance(new Vector3(0.3f, 0.2f, 0.5f), body.transform.localPosition) < 0.01f, "moved up by its offset");
        // After 1.4 s the part sits 0.2 up on y from rest (moveByAmounts) and is tilted 15° about
        // z (moveAmounts).
        Assert.Equal(15, body.transform.localEulerAngles.z, 1);
        cs.ReturnAnimation();
        Host.Run(1.4f);
        Assert.True(Vector3.Distance(new Vector3(0.3f, 0, 0.5f), body.transform.localPosition) < 0.01f, "back at rest");
        Assert.Equal(0, body.transform.localEulerAngles.z, 1);
    }
}
