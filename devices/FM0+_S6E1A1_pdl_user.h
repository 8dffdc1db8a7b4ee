/* pdl_user.h of FM0+_S6E1A1 as the FM fitter's code generation starts it (the device data's pdluser; plainest working
   form): a driver of the device data's blocks each, off; the fit switches on those of the blocks it places. */
#define PDL_PERIPHERAL_ENABLE_MFS0   PDL_OFF
#define PDL_PERIPHERAL_ENABLE_MFS1   PDL_OFF
#define PDL_PERIPHERAL_ENABLE_DMA0   PDL_OFF
#define PDL_PERIPHERAL_ENABLE_DMA1   PDL_OFF
