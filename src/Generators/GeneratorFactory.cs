/*
 * Maps a mission type to the generator that builds it; patrol and air patrol share one class told
 * apart by a flag, and random or unlisted types get the base generator.
 */
using AnvilMG.Sources;

namespace AnvilMG.Generators
{
	internal class GeneratorFactory
	{
		internal static BaseGenerator Build(MissionGeneratorType type)
		{
			switch(type)
			{
				case MissionGeneratorType.DefensiveMission:
					return new DefenceGenerator();

				case MissionGeneratorType.CaptureMission:
					return new CaptureGenerator();

				case MissionGeneratorType.PatrolMission:
					return new PatrolGenerator(false);

				case MissionGeneratorType.AirPatrolMission:
					return new PatrolGenerator(true);

				case MissionGeneratorType.RandomMission:
				default:
					return new BaseGenerator();
			}
		}
	}
}
