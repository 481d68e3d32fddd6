/*
 * Exposes two UnityEvents that other components subscribe to or invoke.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class eventManager : MonoBehaviour
{
  public UnityEvent onPlayerHitGround;
  public UnityEvent onPhaseChange;
}
