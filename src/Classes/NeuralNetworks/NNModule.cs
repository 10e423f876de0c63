/*
 * Builds a configurable sequence model and runs tensors through it. `setup` must run before
 * `forward`. It creates each stage whose flag is set, in the order LSTM, GRU, Linear1, Linear2,
 * Linear3, and sizes each stage's output to the input count of the next enabled stage, or to
 * `outputFeatures` for the last one. The LSTM and GRU are each followed by their own linear
 * projection. `forward` zeroes the recurrent state fields, passes the tensor through the enabled
 * stages in that order, and disposes each intermediate result.
 */
using System;
using TorchSharp;
using TorchSharp.Modules;
using System.Linq;

namespace DalraTra.Classes.NeuralNetworks
{
    internal class NNModule : torch.nn.Module<torch.Tensor, torch.Tensor>
    {
        /// <summary>
        /// Null until `setup` runs; `zeroCellStates` and `forward` dereference it, so neither may
        /// be called before `setup`.
        /// </summary>
        private NeuralNetworkSetup? _setup;
        private torch.Device? _device;

        private LSTM? _lstm;
        private long _lstmOutputCnt;
        /// <summary>
        /// These state fields are overwritten with the states the LSTM returns on each forward
        /// pass.
        /// </summary>
        private torch.Tensor? _lstmHiddenState;
        private torch.Tensor? _lstmCellState;
        private Linear? _lstmLinear;

        private GRU? _gru;
        private Linear? _gruLinear;
        private torch.Tensor? _gruHiddenState;

        private Linear? _linear1;
        private Linear? _linear2;
        private Linear? _linear3;
        /// <summary>
        /// Never set true, so states are re-zeroed on every forward call.
        /// </summary>
        private bool _cellStatesZero = false;

        /// <summary>
        /// Wraps an existing native module handle; no stages exist until `setup` is called.
        /// </summary>
        internal NNModule(IntPtr handle) : base(handle, IntPtr.Zero)
        {
        }

        /// <summary>
        /// Creates an empty named module; call `setup` before `forward`.
        /// </summary>
        internal NNModule() : base(nameof(NNModule))
        {
        }

        /// <summary>
        /// State tensors are layers (times two if bidirectional) by batch by hidden, Float32 on the
        /// module's device; an unbatched (2-D) input has no batch dimension.
        /// </summary>
        public void zeroCellStates(torch.Tensor tensor) 
        {
            // The batch dimension is 0 for batch-first input, otherwise 1. Example: 2 layers,
            // bidirectional, hidden 10, batch-first input [32, 5, 10] gives [4, 32, 10].
            var lstmShape = new[] { _setup.LSTMLayersCnt * (_setup.LSTMBidirectional ? 2 : 1), tensor.size(_setup.LSTMBatchFirst ? 0 : 1), _setup.LSTMHiddenCnt };
            var gruShape = new[] { _setup.GRULayersCnt * (_setup.GRUBidirectional ? 2 : 1), tensor.size(_setup.GRUBatchFirst ? 0 : 1), _setup.GRUHiddenCnt };
            // For 2-D input the middle entry is dropped, so the example above becomes [4, 10].
            if (tensor.dim() == 2) { lstmShape = new[] { lstmShape[0], lstmShape[2] }; gruShape = new[] { gruShape[0], gruShape[2] }; }
            _lstmHiddenState = torch.zeros(lstmShape, torch.ScalarType.Float32, _device);
            _lstmCellState = torch.zeros(lstmShape, torch.ScalarType.Float32, _device);
            _gruHiddenState = torch.zeros(gruShape, torch.ScalarType.Float32, _device);
        }       

        public void setup(NeuralNetworkSetup setup) 
        {
            _setup = setup;
            // Every layer and every state tensor is created on this one device.
            _device = _setup.GPU ? torch.CUDA : torch.CPU;

            if(_setup.LSTM)
            {
                _lstm = torch.nn.LSTM(
                    _setup.LSTMInputCnt,  // Input Dim
                    _setup.LSTMHiddenCnt, // Hidden Dim
                    _setup.LSTMLayersCnt, // Num Layers
                    _setup.LSTMBias,
                    _setup.LSTMBatchFirst,
                    _setup.LSTMDropout,
                    _setup.LSTMBidirectional,
                    _device,
                    null);

                // The projection's output width is the input count of the first enabled later
                // stage, checked in the order GRU, Linear1, Linear2, Linear3; with none enabled it
                // is `outputFeatures`.
                var lstmOutputCnt = _setup.outputFeatures;

                if (_setup.GRU)
                {
                    lstmOutputCnt = _setup.GRUInputCnt;
                }
                else if(_setup.Linear1)
                {
                    lstmOutputCnt = _setup.Linear1InputCnt;
                }
                else if (_setup.Linear2)
                {
                    lstmOutputCnt = _setup.Linear2InputCnt;
                }
                else if (_setup.Linear3)
                {
                    lstmOutputCnt = _setup.Linear3InputCnt;
                }

                // The LSTM output concatenates both directions when bidirectional, so hidden 10
                // gives a projection input of 20.
                _lstmLinear = torch.nn.Linear(_setup.LSTMHiddenCnt * (_setup.LSTMBidirectional ? 2 : 1), lstmOutputCnt, _setup.LSTMBias, _device);
            }
            
            if(_setup.GRU)
            {
                _gru = torch.nn.GRU(
                    _setup.GRUInputCnt,  // Input Dim
                    _setup.GRUHiddenCnt, // Hidden Dim
                    _setup.GRULayersCnt, // Num Layers
                    _setup.GRUBias,
                    _setup.GRUBatchFirst,
                    _setup.GRUDropout,
                    _setup.GRUBidirectional,
                    _device);
                
                // Uses the same chain as the LSTM, without a GRU option: Linear1, Linear2,
                // Linear3, else `outputFeatures`.
                var gruOutputCnt = _setup.outputFeatures;

                if (_setup.Linear1)
                {
                    gruOutputCnt = _setup.Linear1InputCnt;
                }
                else if (_setup.Linear2)
                {
                    gruOutputCnt = _setup.Linear2InputCnt;
                }
                else if (_setup.Linear3)
                {
                    gruOutputCnt = _setup.Linear3InputCnt;
                }

                // Example: GRU hidden 8, not bidirectional, Linear1 enabled with input 10 gives a
                // projection of 8 to 10.
                _gruLinear = torch.nn.Linear(_setup.GRUHiddenCnt * (_setup.GRUBidirectional ? 2 : 1), gruOutputCnt, _setup.GRUBias, _device);
            }

            if (_setup.Linear1)
            {
                // Sized for the next enabled linear stage or the final output. With Linear3 only
                // and input 5, Linear1 maps `Linear1InputCnt` to 5.
                var linear1OutputCnt = _setup.outputFeatures;

                if (_setup.Linear2)
                {
                    linear1OutputCnt = _setup.Linear2InputCnt;
                }
                else if (_setup.Linear3)
                {
                    linear1OutputCnt = _setup.Linear3InputCnt;
                }
                _linear1 = torch.nn.Linear(_setup.Linear1InputCnt, linear1OutputCnt, _setup.Linear1Bias, _device);
            }

            if (_setup.Linear2)
            {
                var linear2OutputCnt = _setup.outputFeatures;
                if (_setup.Linear3)
                {
                    linear2OutputCnt = _setup.Linear3InputCnt;
                }
                _linear2 = torch.nn.Linear(_setup.Linear2InputCnt, linear2OutputCnt, _setup.Linear2Bias, _device);
            }

            if (_setup.Linear3)
            {
                // Whichever linear stage is enabled last produces `outputFeatures` columns.
                var linear3OutputCnt = _setup.outputFeatures;
                _linear3 = torch.nn.Linear(_setup.Linear3InputCnt, linear3OutputCnt, _setup.Linear3Bias, _device);
            }

            // The stages become the module's parameters only once registered.
            RegisterComponents();
        }

        /// <summary>
        /// When any stage is enabled, the caller's input tensor is disposed here, because `result`
        /// starts as that tensor. With no stage enabled, the input itself is returned.
        /// </summary>
        public override torch.Tensor forward(torch.Tensor tensor)
        {
            torch.Tensor result = tensor;
            var recordCnt = tensor.size(0); // Batch Size - from all LSTM params

            // Zeroing per call sizes the states to this input's batch, which can be smaller on the
            // final mini-batch.
            if(!_cellStatesZero)
            {
                zeroCellStates(tensor);
            }

            if(_setup.LSTM) 
            {
                (var lstmOut, _lstmHiddenState, _lstmCellState) = _lstm.forward(result, (_lstmHiddenState, _lstmCellState));
                result.Dispose();
                result = lstmOut;

                // The linear layer acts on the last dimension, so every time step's output is
                // projected.
                var lstmLinear = _lstmLinear.forward(result);
                result.Dispose();
                result = lstmLinear;
            }

            if(_setup.GRU) 
            {
                (var gruOut, _gruHiddenState) = _gru.forward(result, _gruHiddenState);
                result.Dispose();
                result = gruOut;

                var gruLinear = _gruLinear.forward(result);
                result.Dispose();
                result = gruLinear;
            }

            // The previous stage's last dimension must equal `Linear1InputCnt`; `setup` sizes the
            // preceding projection to match.
            if(_setup.Linear1)
            {
                var linear1 = _linear1.forward(result);
                result.Dispose();
                result = linear1;
            }

            if(_setup.Linear2)
            {
                var linear2 = _linear2.forward(result);
                result.Dispose();
                result = linear2;
            }

            if(_setup.Linear3)
            {
                var linear3 = _linear3.forward(result);
                result.Dispose();
                result = linear3;
            }
                       
            return result;
        }

        
    }
}
