/*
 * Monster contract: transform and renderers, per-frame update with elapsed time, dying action and
 * destruction.
 */
using UnityEngine;

public interface IMonster
{
    Transform getTransform();
    Renderer[] getRenders();
    void startDyingAction();
    void update(float deltaT);
    void destroy();
};
