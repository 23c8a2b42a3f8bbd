/*
 * Wins the stage when the car object touches this flag while the car game is open; StartGame adds
 * a gravity-free Rigidbody2D so 2D trigger events can fire, and StopGame removes it.
 */
using Escape.Core;
using UnityEngine;

public class MiniGame30_Flag : MonoBehaviour
{
    [SerializeField] 
    private MiniGame30_3 _miniGame303;

    [SerializeField] 
    private GameObject car;
    
    private Rigidbody2D _rigidbody2D;

    public void StartGame()
    {
        _rigidbody2D = gameObject.AddComponent<Rigidbody2D>();
        _rigidbody2D.gravityScale = 0f;
    }
    
    public void StopGame()
    {
        if (_rigidbody2D != null)
        {
            Destroy(_rigidbody2D);
        }
    }
    
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Contacts are ignored while the game is not open.
        if (!_miniGame303.Open) return;

        if (other.gameObject == car)
        {
            _miniGame303.Close();
            StageBase.Instance.Win();
        }
    }
}
