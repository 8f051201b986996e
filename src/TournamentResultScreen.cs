/*
 * Start gathers start-location points, waits for translations and scene loading, and freezes every
 * racer and player. It fills the standings with random scores if they are empty and links each car
 * to the rankIcons entry for its rank. Cars are scaled, play win or lose animations, and are
 * snapped to the nearest start point. They are then released one by one from the last rank up to
 * the first and refrozen after landing. OnGUI draws the menu button and each rank label over its
 * car.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Controller for the tournament result screen, shows the final ranking of the cars with their cups.
public class TournamentResultScreen : MonoBehaviour
{
	public GameObject confetti;
	public FlyInAnimation buttonFlyIn;

    [System.Serializable]
    public class RankNumber
    {
		public string element2D;
    	public HUDIcon cup;
    	public HUDIcon flash;
        [HideInInspector]
        public CarInterface car;
        public Transform attachpoint;
       
        /// <summary>
        /// Centers the element on the attach point's screen position. GUI y counts from the top, so
        /// it is flipped: with a screen height of 600, v.y of 100 and a height of 40, y is 480.
        /// </summary>
        public Rect rect
        {
            get
            {
                Rect r = Master2D.Rectangle(element2D);
                Vector2 v = (Vector2)Camera.main.WorldToScreenPoint(attachpoint.position);
                r.x = v.x - r.width/2;
                r.y = Screen.height - (v.y + r.height/2);
                
                return r;
            }
        }
    }
	public RankNumber[] rankIcons;
	
	private Translator translator;

	private bool HasClip(Animation a, string name)
	{
		foreach(AnimationState s in a)
		{
			if(s.name == name) return true;

		}
		return false;
	}

	/// <summary>
	/// Only x and z move to the nearest point, and the car keeps its height. With no points, the
	/// car stays where it is.
	/// </summary>
	private void SetToClosest(CarInterface v, Vector3[] points)
	{
		float dist = Mathf.Infinity;
		Vector3 pos = v.transform.position, target = pos;
		foreach(Vector3 p in points)
		{
			float d = Vector3.Distance(p, pos);
			if(d < dist)
			{
				dist = d;
				target = p;
			}
		}

		v.transform.position = new Vector3(target.x, pos.y, target.z);
	}

    IEnumerator Start()
    {
        buttonFlyIn.Play();

		GameObject[] starts = GameObject.FindGameObjectsWithTag("StartLocation");
		Vector3[] points = new Vector3[starts.Length];
		for(int i = 0; i < starts.Length; i++)
		{
			points[i] = starts[i].transform.position;
		}




		translator = Languages.GetTranslator("results");

		yield return Languages.WaitForTranslator();

		yield return AdditiveSceneLoader.WaitForLoading();


		List<CarInterface> ifs = new List<CarInterface>();
		foreach(GameObject go in GameObject.FindGameObjectsWithTag("Racer"))
		{
			go.rigidbody.isKinematic = true;
			ifs.Add(go.GetComponent<CarInterface>());

		}
		foreach(GameObject go in GameObject.FindGameObjectsWithTag("Player"))
		{
			go.rigidbody.isKinematic = true;
			ifs.Add(go.GetComponent<CarInterface>());
		}


		// Empty standings get random scores of 0 to 99. Only the first car is marked with isFirst.
		if(Levels.standings.standings.Count == 0)
		{
			bool isFirst = true;
			foreach(CarInterface vci in ifs)
			{

				Levels.standings.Score(vci.vehicleID, Random.Range(0, 100), null, null, isFirst);
				isFirst = false;
			}
		}
		foreach(CarInterface v in ifs)
		{
			int rank = Levels.standings.GetRank(v.vehicleID);
			// Ranks outside rankIcons get no icon.
			if(rank >= 0 && rank < rankIcons.Length)
				rankIcons[rank].car = v;
		}

		foreach(CarInterface v in ifs)
		{
			v.transform.localScale *= v.mainMenuScaling;
			v.GetComponentInChildren<Projector>().orthoGraphicSize *= v.mainMenuScaling;

			int rank = Levels.standings.GetRank(v.vehicleID);

			foreach(Animation a in v.GetComponentsInChildren<Animation>())
			{								
				if(rank == 0)
				{
					if(HasClip(a, "win")) a.CrossFade("win", 0.1f);
				}
				else
				{
					if(HasClip(a, "lose")) a.CrossFade("lose", 0.1f);
				}

			}

		}


		yield return null;

		foreach(CarInterface v in ifs)
		{
			SetToClosest(v, points);
		}


		foreach(ParticleEmitter pem in confetti.GetComponentsInChildren<ParticleEmitter>())
		{
			// The confetti emitters are advanced 6 and then 3 more seconds of simulation.
			pem.Simulate(6);
			pem.Simulate(3);

		}

		// From the last rank to the first, each car is unfrozen 0.6 s after the previous one.
		for(int i = rankIcons.Length - 1; i >= 0; i--)
		{		
			rankIcons[i].car.rigidbody.isKinematic = false;
			rankIcons[i].car.rigidbody.WakeUp();
			StartCoroutine("WaitAndFreezeCar", rankIcons[i].car);
			yield return new WaitForSeconds(0.6f);
		}


		for(int i = 0; i < rankIcons.Length; i++)
		{
			Levels.TournamentStandings.Standing s = Levels.standings.GetByRank(i);
			// A cup is shown for a rank with no standing or one held by the player.
			if(s == null || s.player)
				StartCoroutine(ShowCup(rankIcons[i].cup, rankIcons[i].flash));
		}
    }

	/// <summary>
	/// Waits until the car is unfrozen, then 0.2 s, then until it is grounded, then 2 s, and then
	/// freezes it again.
	/// </summary>
	IEnumerator WaitAndFreezeCar(CarInterface car)
	{
		while(car.rigidbody.isKinematic)
		{
			yield return null;
		}

		Engine e = car.gameObject.GetComponent<Engine>();
		yield return new WaitForSeconds(0.2f);
		while(!e.grounded)
		{
			yield return null;
		}
		yield return new WaitForSeconds(2);
		car.rigidbody.isKinematic = true;


	}

    /// <summary>
    /// Maps x, clamped to the range 0 to 1, onto a downward parabola. It returns 0 at 0, 1 at 1 and
    /// peaks at top in between. With top 2, left is about -1.41 and right is 1.
    /// </summary>
    float ScaleFormula(float x, float top)
    {
		x = Mathf.Clamp(x, 0, 1);
		float left = -Mathf.Sqrt(top);
		float right = Mathf.Sqrt(top - 1);
		x = left + (right - left) * x;
        return top - x * x;
    }
    
    /// <summary>
    /// After one second, the cup is shown at a tiny scale and the flash is hidden. The flash then
    /// turns forever at a random rate between -10 and 10 degrees per second.
    /// </summary>
    IEnumerator ShowCup(HUDIcon cup, HUDIcon flash)
    {
        yield return new WaitForSeconds(1);
        cup.alpha = 1;
        flash.alpha = 0;
        
		cup.scale = 0.01f;
		ManagedAudio.GetClip("popup").PlayOnce();
        
        float angle = Random.Range(-10f, 10f);
        while(true)
        {
            flash.angle += angle * Time.deltaTime;
        	yield return null;
        }
    }
    

	private void OnGUI()
	{
        GUI.enabled = true;
		
        buttonFlyIn.BeginAnimate();
        
        if(ButtonManager.Button("PLAY", "PLAY_TEXT", translator.Translate("Menu"))) 
            StartCoroutine("FadeOutAndGo");
		buttonFlyIn.EndAnimate();

		for(int i = 0; i < rankIcons.Length; i++)
		{
			GUI.DrawTexture(rankIcons[i].rect, Master2D.Content(rankIcons[i].element2D).image);
		}
	}

	IEnumerator FadeOutAndGo()
	{
        MenuMusic.FadeOut(0.4f);
        yield return Fader.FadeOut(0.5f);

		// Gravity is set back to GameSettings.gravity before the track selection scene loads.
		Physics.gravity = GameSettings.gravity;

        Utils.LoadScene("_TrackSelectionScreen");
        
	}

}
