/// <summary>
/// String constants naming collision tags, so every caller compares against one shared spelling
/// instead of a literal. Each constant's value equals its own name, so renaming a constant's value
/// changes which tag it matches.
/// </summary>
public static class CollisionTagId
{
    /// <summary>
    /// Elimination tags come in general, enemy-only and player-only forms, plus flying and
    /// sprinting variants.
    /// </summary>
    public const string EliminateBullet = "EliminateBullet";
    public const string EliminateEnemyBullet = "EliminateEnemyBullet";
    public const string EliminatePlayerBullet = "EliminatePlayerBullet";
    public const string FlyEliminate = "FlyEliminate";
    public const string SprintEliminate = "SprintEliminate";
    public const string PlayerCore = "PlayerCore";
    public const string PlayerClone = "PlayerClone";
    public const string BossCore = "BossCore";
    public const string EnemyClone = "EnemyClone";
    public const string EnemyClone1 = "EnemyClone1";
    public const string PlayerLaser = "PlayerLaser";
    public const string EnemyLaser = "EnemyLaser";
    public const string AirWall = "AirWall";
    public const string Ground = "Ground";
    public const string ReflectionWallH = "ReflectionWallH";
    public const string ReflectionWallV = "ReflectionWallV";
    public const string Bullet = "Bullet";
    public const string BulletEffect = "BulletEffect";
    public const string Bomb = "Bomb";

    /// <summary>
    /// Attack-side tags, kept apart from the body, wall and projectile tags above.
    /// </summary>
    public const string PlayerAttack = "PlayerAttack";
    public const string PlayerAttackEnemyClone = "PlayerAttackEnemyClone";
    public const string EnemyAttack = "EnemyAttack";
    public const string EliminateAux = "EliminateAux";

}
