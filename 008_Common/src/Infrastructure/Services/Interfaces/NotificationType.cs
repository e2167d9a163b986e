/*
 * Bit flags for notification kinds; All combines Badge 1, Sound 2 and Alert 4 into 7.
 */
using System;

namespace Common.Infrastructure.Services.Interfaces
{
  [Flags]
  public enum NotificationType : ulong
  {
    None = 0uL,
    Badge = 1uL << 0,
    Sound = 1uL << 1,
    Alert = 1uL << 2,
    All = Badge | Sound | Alert
  }
}
