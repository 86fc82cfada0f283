// Stand-in for 2D Toolkit's tk2dAnimatedSprite (2D Toolkit, not available here).
// A clip plays for one second and then stops; idle, walk, carry and work clips loop until stopped.
using UnityEngine;

public class tk2dAnimatedSprite : tk2dSprite
{
    const float clipLength = 1f;

    float timeLeft;
    bool looping;

    public bool Playing { get; private set; }

    // Plays the sprite's default clip.
    public void Play()
    {
        Play("");
    }

    public void Play(string name)
    {
        string n = name.ToLowerInvariant();
        looping = n.Contains("idle") || n.Contains("walk") || n.Contains("carry") || n.Contains("work");
        timeLeft = clipLength;
        Playing = true;
    }

    public void Stop()
    {
        Playing = false;
    }

    void Update()
    {
        if (!Playing || looping)
            return;
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0f)
            Playing = false;
    }
}
