// Stand-in for the waypoint-mover asset (outside code): a small working replacement written from its callers.
using System.Collections;
using UnityEngine;

namespace SWS
{
    /// <summary>
    /// Moves its transform from waypoint to waypoint at speed units per second.
    /// </summary>
    public class splineMove : MonoBehaviour
    {
        public Transform[] waypoints;
        public float speed;

        // Readable state: moving while travelling, paused while halted by Pause, nextWaypoint the
        // index it heads for.
        public bool moving;
        public bool paused;
        public int nextWaypoint;

        public void StartMove()
        {
            StopAllCoroutines();
            paused = false;
            transform.position = waypoints[0].position;
            nextWaypoint = 1;
            moving = nextWaypoint < waypoints.Length;
        }

        /// <summary>
        /// Halts the move; with seconds above 0 it resumes by itself after them.
        /// </summary>
        public void Pause(float seconds = 0)
        {
            if (!moving && !paused)
            {
                return;
            }
            StopAllCoroutines();
            moving = false;
            paused = true;
            if (seconds > 0)
            {
                StartCoroutine(ResumeAfter(seconds));
            }
        }

        IEnumerator ResumeAfter(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            Resume();
        }

        public void Resume()
        {
            if (!paused)
            {
                return;
            }
            paused = false;
            moving = true;
        }

        public void Stop()
        {
            StopAllCoroutines();
            moving = false;
            paused = false;
        }

        public void ChangeSpeed(float value)
        {
            speed = value;
        }

        void Update()
        {
            if (!moving)
            {
                return;
            }
            Vector3 target = waypoints[nextWaypoint].position;
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            if (Vector3.Distance(transform.position, target) < 0.001f)
            {
                nextWaypoint++;
                // The last waypoint ends the move.
                if (nextWaypoint >= waypoints.Length)
                {
                    moving = false;
                }
            }
        }
    }
}
