using UnityEngine;

public class ChangeTextures : MonoBehaviour
{
    public Material mat1;
    public Texture a;
    // Start is called before the first frame update
    void Start()
    {
        // Changes the shared material, so every object using mat1 shows a.
        mat1.SetTexture("_MainTex", a);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
