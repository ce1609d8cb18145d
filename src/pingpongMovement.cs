/*
 * While running, moves the object toward the current target point at speed units per second, then
 * walks the points forward and back.
 */
using UnityEngine;

public class pingpongMovement : MonoBehaviour
{
		public Transform[] target;
	[SerializeField]
		float speed;

		public int index= 0;
		bool reversBool;
	[SerializeField]
		bool isEnemyRunning;
public float speedbydistance=1;
		void Start ()
		{
				reversBool = false;
		}


		/// <summary>
		/// With three targets the visits run 0, 1, 2, 1, 0, 1 and so on, staying in place for an
		/// extra frame at each end while the direction flips.
		/// </summary>
		void Update ()
		{
				if (transform.position != target [index].transform.position && isEnemyRunning) {
						Vector3 nextPosition = Vector3.MoveTowards (this.transform.position, target [index].position, speed * Time.deltaTime);
						this.transform.position = nextPosition;				
				} else if (isEnemyRunning) {
						if (!reversBool) {
								index = (index + 1) % target.Length;
								if (index == 0) {
										reversBool = true;
										index = target.Length - 1;
								}
						} else {
								if (index > 0) {
										index--;
								} else {
										reversBool = false;
								}
				
						}
				}
		}

		/// <summary>
		/// Starts movement with speed = Value / speedbydistance; 6 with the default 1 gives 6 units
		/// per second.
		/// </summary>
		public void activateEnemy (float Value)
		{
		isEnemyRunning =  true;
			speed= Value/speedbydistance;
		}


		public void FreezeEnemies (bool value)
		{
				isEnemyRunning = value;
		}

		/// <summary>
		/// Each call divides the current speed by three, so repeated calls compound.
		/// </summary>
		public void SlowDownEnemies ()
		{
				speed /= 3;
		}
}
