// Stand-in for Nice Vibrations (MoreMountains.NiceVibrations): Coins.cs imports it and calls nothing.
namespace MoreMountains.NiceVibrations { }
