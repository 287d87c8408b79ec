/*
 * The boss of the compound boss mission: a soldier with the full soldier logic of EnemyAINew, which
 * grenades (GrenadeScript) find by this type to hurt through its CharacterDamage.
 */
public class BossAI : EnemyAINew
{
}
