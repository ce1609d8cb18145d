// Stand-in for the Nice Vibrations asset (MoreMountains.NiceVibrations): the scripts only name the
// namespace in a using directive, so it holds nothing.
namespace MoreMountains.NiceVibrations { }
