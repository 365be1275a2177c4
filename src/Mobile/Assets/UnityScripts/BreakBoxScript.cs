/*
 * Heats a box each time a bullet hits it, raising its emission color and light intensity. One heat
 * step is removed after each COOLTIME seconds with no hit. Beyond HEATLEVELMAX the box is
 * destroyed.
 */
using UnityEngine;

[System.Serializable]
public class BreakBoxScript : MonoBehaviour {

	private Color mcolor;
	private Material mat;
	
	public float COOLTIME;
	private float tparam;
	private int heatlevel;
	private int HEATLEVELMAX;
	
	public ParticleSystem destructionPS;
	public AudioClip destructionclip;
	
	public BreakBoxScript(){
		COOLTIME = 1f;
		HEATLEVELMAX = 5;
		
	}

	public virtual void OnDestroy(){
		// Effects only play when heat caused the destruction, so other destruction, such as
		// unloading the scene, stays silent.
		if(heatlevel <= HEATLEVELMAX) return;
		//Efecto sonido
		AudioSource.PlayClipAtPoint(destructionclip,transform.position);
		
		//Particula
		ParticleSystem particles = (ParticleSystem) Instantiate(destructionPS,transform.position,Quaternion.identity);
		Destroy(particles.gameObject,3f);
	}
	
	public virtual void increaseHeat(){
		mat = ((MeshRenderer) GetComponent(typeof(MeshRenderer))).material;
		mcolor = mat.GetColor("_EmissionColor"); 
		
		mcolor += new Color(0.05f,0.02f,0.01f,0); //Incremento el rojo 
		mat.SetColor("_EmissionColor",mcolor);
		// With the defaults, the sixth net hit makes heatlevel 6, which is above 5, so the box is
		// destroyed.
		heatlevel++;
		
		((Light) GetComponent(typeof(Light))).intensity = ((Light) GetComponent(typeof(Light))).intensity + 1.6f;
		
		if(heatlevel > HEATLEVELMAX){
			Destroy(gameObject);
		}
	}
	
	public virtual void decreaseHeat(){
		if(heatlevel > 0){
		
			mat = ((MeshRenderer) GetComponent(typeof(MeshRenderer))).material;
			mcolor = mat.GetColor("_EmissionColor"); 
			
			mcolor -= new Color(0.05f,0.02f,0.01f,0); //Decremento el rojo 
			mat.SetColor("_EmissionColor",mcolor);
			heatlevel--;
			
			((Light) GetComponent(typeof(Light))).intensity = ((Light) GetComponent(typeof(Light))).intensity - 1.6f;
		}
	}
	
	public virtual void OnCollisionEnter(Collision other){
		if(other.transform.name.Contains("Bullet")){
			// Each hit restarts the cooling timer, so steady fire keeps the heat from dropping.
			tparam = 0;
			increaseHeat();
		}
	}
	
	// Use this for initialization
	public virtual void Start () {
		tparam = 0;
		heatlevel = 0;

	}
	
	// Update is called once per frame
	public virtual void Update () {
		tparam += Time.deltaTime;
		// With a COOLTIME of 1, a box at heat 3 cools fully after about three seconds without
		// hits.
		if(tparam >= COOLTIME){
			decreaseHeat();
			tparam = 0;
		}
	}
}
