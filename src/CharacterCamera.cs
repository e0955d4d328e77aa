/*
 * Keeps this object at the cube's x, y plus yModifier and a fixed z each frame, and emits coloured
 * particles while the combo is high, switched off on death and on at game start.
 */
using UnityEngine;

public class CharacterCamera : MonoBehaviour {

    public bool enabled;

    //position being looked at
    public GameObject cubeObject;

    //camera z pos
    public float cameraZPos;
    public float yModifier;

    public ParticleSystem characterParticles;

    public Material cameraTexMat;

    ComboSystem comboInstance;
    public float emitRate;

    public Color[] phaseColors;

    void Awake()
    {
        CubeController.e_Dead += Disable;
        GameController.e_StartGame += Enable;
    }

    void Disable()
    {
        enabled = false;
    }

    void Enable()
    {
        enabled = true;
    }

    void SetUpTrail()
    {
    }

    void Update()
    {
        transform.position = new Vector3(cubeObject.transform.position.x,cubeObject.transform.position.y + yModifier,  cameraZPos);

    
        // Only emission depends on this flag; following the cube runs always.
        if (enabled)
        {
            if (ComboSystem.instance.currentCombo >= 4)
            {
                int combo = ComboSystem.instance.currentCombo - 4;

                // Combos from 4 up pick a colour: combo 4 uses phaseColors[0], and with three
                // colours combo 10 gives min(6, 2) = 2, the last one.
                combo = Mathf.Min(combo, phaseColors.Length - 1);

                characterParticles.emissionRate = emitRate;

                characterParticles.startColor = phaseColors[combo];
            }
            else
            {
                characterParticles.emissionRate = 0;
            }
        }
        else
        {
            characterParticles.emissionRate = 0;
        }
        }
}
