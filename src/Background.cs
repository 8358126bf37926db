using UnityEngine;
using Zenject;

/// <summary>
/// The root of a world scene: its ground level and parallax. It registers itself on the board
/// when it starts.
/// </summary>
public class Background : MonoBehaviour
{
    [SerializeField] float groundLevel;
    [SerializeField] ParallaxController parallax;

    [Inject] private Board board;

    public float GroundLevel { get { return groundLevel; } }
    public ParallaxController Parallax { get { return parallax; } }

    void Start()
    {
        board.Background.Value = this;
    }

    void OnDestroy()
    {
        if (board != null && board.Background.Value == this)
        {
            board.Background.Value = null;
        }
    }
}
