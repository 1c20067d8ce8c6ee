using UnityEngine;

/// <summary>
/// Full-screen image effect that pushes each rendered frame through bloomMaterial.
/// </summary>
public class BloomShader : MonoBehaviour 
{
	public Material bloomMaterial;
	// Use this for initialization
	void Start () 
	{
		
	}

    // Called by the camera to apply the image effect
    void OnRenderImage (RenderTexture source, RenderTexture destination)
    {
        //Graphics.Blit() applies renderMaterial shader to the input and stores to the destination buffer
        Graphics.Blit(source, destination, bloomMaterial);
    }
	// Update is called once per frame
	void Update () 
	{
		
	}
}
